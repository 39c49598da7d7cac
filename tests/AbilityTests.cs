/*
 * Tests the player crab's ability through the engine loop: a RedCrab prefab becomes the player's
 * entity, the MyActive HUD prefab is loaded beside it, and each Engine.Frame advances 0.02
 * seconds, so one frame takes 0.02 off a 10-second cooldown.
 */
using Assets.Code;
using UnityEngine;
using Xunit;

namespace Tests
{
public class AbilityTests
{
	static LivingEntity Player()
	{
		PlayerController player = new GameObject("Player").AddComponent<PlayerController>();
		player.CurrentLivingEntity = Scene.Load("Crabs/RedCrab").GetComponent<LivingEntity>();
		return player.CurrentLivingEntity;
	}

	[Fact]
	public void AppliedAbilityCountsDownToZeroAndActivationResetsIt()
	{
		LivingEntity crab = Player();
		GameObject hud = Scene.Load("UI/MyActive");
		hud.SetActive(false);
		Engine.Frame();
		Assert.True(hud.activeSelf);
		crab.Active.Activate(crab);
		Assert.Equal(10, crab.ActiveCooldown);
		Engine.Frame();
		Assert.Equal(9.98f, crab.ActiveCooldown, 0.001f);
		// 600 frames are 12 seconds, more than the 9.98 left, so the clamp in ActiveCooldown holds
		// it at exactly 0.
		Scene.Frames(600);
		Assert.Equal(0, crab.ActiveCooldown);
		// A finished cooldown shows the full bar.
		Assert.Equal(100, hud.GetComponent<MyActive>().slided.dimensions.x);
	}

	[Fact]
	public void HotkeyActivatesOnlyWhenTheCooldownIsOver()
	{
		LivingEntity crab = Player();
		Scene.Load("UI/MyActive");
		Engine.Frame();
		// E is Controls' default Action2 key: the first held frame activates (10), and the next
		// held frame only counts down to 9.98, since the cooldown is no longer over.
		Engine.Hold(KeyCode.E, true);
		Engine.Frame();
		float activated = crab.ActiveCooldown;
		Engine.Frame();
		Engine.Hold(KeyCode.E, false);
		Assert.Equal(10, activated);
		Assert.Equal(9.98f, crab.ActiveCooldown, 0.001f);
	}

	[Fact]
	public void HudShowsTheKeyTheIconAndTheElapsedCooldown()
	{
		LivingEntity crab = Player();
		crab.Active.Icon = new Texture2D();
		MyActive hud = Scene.Load("UI/MyActive").GetComponent<MyActive>();
		Assert.Equal("E", hud.HotKey.text);
		Assert.Same(crab.Active.Icon, hud.icon.Texture);
		float full = hud.slided.dimensions.x;
		Engine.Frame();
		// One fixed step counts down before the bar is drawn.
		crab.ActiveCooldown = 4.02f;
		Engine.Frame();
		// 4.02 minus the 0.02 step leaves 4 of 10 seconds, so 6 have passed and the bar should be
		// 0.6 of its full width.
		Assert.Equal(0.6f * full, hud.slided.dimensions.x, 0.01f);
	}
}
}
