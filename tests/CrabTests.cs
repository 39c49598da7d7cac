/*
 * Tests RedCrab's choice of target and its network round trip, building crabs from the RedCrab
 * prefab and putting hand-made things on the x axis straight into View.thingsIn.
 */
using Assets.Code;
using Assets.Code.GameLogic.Things;
using Assets.Code.GameLogic.Things.Crabs;
using Assets.Code.Things;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Tests
{
public class CrabTests
{
	static T Thing<T>(float x, float scale) where T : ActiveThing
	{
		T thing = new GameObject(typeof(T).Name).AddComponent<T>();
		thing.transform.position = new Vector3(x, 0, 0);
		thing.Scale = scale;
		return thing;
	}

	static RedCrab Crab()
	{
		return Scene.Load("Crabs/RedCrab").GetComponent<RedCrab>();
	}

	[Fact]
	public void RedCrabTakesTheNearestFood()
	{
		RedCrab crab = Crab();
		Food near = Thing<Food>(2, 1);
		// The crab sits at the origin, so each distance is x: the Food at 2 beats the Food at 5,
		// and the small entity at 1 is passed over while food is in view.
		crab.View.thingsIn.AddRange(new ActiveThing[] { Thing<LivingEntity>(1, .1f), Thing<Food>(5, 1), near });
		Engine.Frame();
		Assert.Same(near, crab.TargetToEat);
	}

	[Fact]
	public void WithoutFoodRedCrabTakesTheFirstLivingThingUnderSeventyPercentOfItsScale()
	{
		RedCrab crab = Crab();
		crab.Scale = 2;
		LivingEntity prey = Thing<LivingEntity>(9, 1);
		// At crab scale 2 the cut is 1.4: the test expects the 0.5 RedCrab and the entity of
		// exactly 1.4 to be passed over, and prey at 9 to beat the later 0.5 entity despite its
		// distance.
		crab.View.thingsIn.AddRange(new ActiveThing[] { Thing<RedCrab>(1, .5f), Thing<LivingEntity>(1, 1.4f), prey, Thing<LivingEntity>(1, .5f) });
		Engine.Frame();
		Assert.Same(prey, crab.TargetToEat);
	}

	[Fact]
	public void RedCrabStateIsReadBackIntoAnotherCrab()
	{
		RedCrab crab = Crab();
		crab.Scale = 1.5f;
		crab.Level = 7;
		NetworkWriter writer = new NetworkWriter();
		// Scale then Level are written; reading into a second crab in that same order must restore
		// both.
		Assert.True(crab.OnSerialize(writer, true));
		RedCrab other = Crab();
		other.OnDeserialize(new NetworkReader(writer.ToArray()), true);
		Assert.Equal(1.5f, other.Scale);
		Assert.Equal(7, other.Level);
	}
}
}
