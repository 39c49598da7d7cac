/*
 * A living entity that, on each frame it has no target, picks the nearest Food among the things
 * its View holds; a subclass may override the search.
 */
using Assets.Code.GameLogic.Generics;
using Assets.Code.Things;
using UnityEngine;

namespace Assets.Code.GameLogic.Things.Crabs
{
public class Crab : LivingEntity
{
	public ActiveThing TargetToEat;

	public View View;

	void Update()
	{
		if (TargetToEat == null)
			FindTargetToEat();
	}

	/// <summary>
	/// Takes the nearest food in view.
	/// </summary>
	protected virtual void FindTargetToEat()
	{
		if (View == null)
			return;
		// Non-food things are skipped, so with no Food in view TargetToEat stays null; a tie keeps
		// the earlier thing because the test is strict, and food at 2 beats food at 5 for a crab
		// at the origin.
		float nearest = float.MaxValue;
		foreach (ActiveThing t in View.thingsIn)
		{
			float distance = Vector3.Distance(t.transform.position, transform.position);
			if (t is Food && distance < nearest)
			{
				nearest = distance;
				TargetToEat = t;
			}
		}
	}
}
}
