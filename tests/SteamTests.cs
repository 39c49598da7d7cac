/*
 * Tests Steam start-up, workshop listing and achievements through the in-memory Steamworks
 * classes. The refused launch must run before anything starts the manager, so an orderer puts it
 * first; every other test calls Started, which on its first call builds a temporary workshop
 * folder, marks one achievement as earned, sets the launch switch, creates the achievements
 * singleton and runs two frames. That state carries across tests, so tests that change a global
 * flag set it back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Code;
using Assets.Code.GameLogic.Things.Crabs;
using Assets.Code.GameLogic.UI.Dialogues;
using Assets.Code.GameLogic.UI.Settings;
using Assets.Code.Libaries.Generic;
using Steamworks;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;
using Achievement = SteamStatsAndAchievements.Achievement;

namespace Tests
{
/// <summary>
/// Steam starts once a process, so the refused launch runs first; the other tests share one
/// manager started with the launch switch set.
/// </summary>
public class RefusedLaunchFirst : ITestCaseOrderer
{
	public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
	{
		// OrderBy is stable and false sorts before true, so the refused launch comes first and the
		// rest keep their order.
		return testCases.OrderBy(t => t.TestMethod.Method.Name != nameof(SteamTests.LaunchOutsideSteamIsRefused));
	}
}

[TestCaseOrderer("Tests.RefusedLaunchFirst", "Tests")]
public class SteamTests
{
	static string workshop;

	static void Started()
	{
		// The static path doubles as the done flag, so what follows runs once a process.
		if (workshop != null)
			return;
		workshop = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(workshop, "11"));
		// Item 11 gets a six-byte ModContent file, so it is installed with a bundle; item 22 is an
		// empty folder, installed with size 0 and no bundle.
		File.WriteAllText(Path.Combine(workshop, "11", "ModContent"), "bundle");
		Directory.CreateDirectory(Path.Combine(workshop, "22"));
		SteamUGC.WorkshopFolder = workshop;
		// Earned in an earlier session.
		SteamUserStats.SetAchievement("ACH_MOSA");
		// Setting LaunchedApp makes SteamAPI.Init succeed, and RestartAppIfNecessary gives false
		// only for this same id.
		SteamAPI.LaunchedApp = (AppId_t)429050;
		_ = SteamStatsAndAchievements.Instance;
		// The tests below expect the workshop list and the received stats to be in place after
		// these two frames.
		Scene.Frames(2);
	}

	static bool InSteam(Achievement achievement)
	{
		bool achieved;
		// GetAchievement always returns true in these classes, so only the out value matters.
		SteamUserStats.GetAchievement(achievement.ToString(), out achieved);
		return achieved;
	}

	[Fact]
	public void LaunchOutsideSteamIsRefused()
	{
		StringWriter log = Scene.CaptureLog();
		GameObject steam = SteamStatsAndAchievements.Instance.gameObject;
		Assert.Contains("Restart nessesary", log.ToString());
		Assert.False(SteamManager.Initialized);
		// Outside Steam the manager is expected to log the restart line and quit, so the next
		// frame returns false.
		Assert.False(Engine.Frame());
		SteamManager manager = (SteamManager)typeof(SteamManager).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		// Destroying both objects and running a frame takes them out of the world before Started
		// builds new ones.
		Object.Destroy(manager.gameObject);
		Object.Destroy(steam);
		Engine.Frame();
	}

	[Fact]
	public void SteamStartsOnceAndKeepsOneManager()
	{
		Started();
		SteamManager second = new GameObject("second").AddComponent<SteamManager>();
		Engine.Frame();
		// A second SteamManager must be gone within a frame while the first stays initialized.
		Assert.False(second);
		Assert.True(SteamManager.Initialized);
	}

	[Fact]
	public void SubscribedItemsAreListedWithTheirBundles()
	{
		Started();
		List<UGCContentData> items = UGCUtils.LoadedUGCContent;
		Assert.Equal(2, items.Count);
		UGCContentData withBundle = items.Single(i => i.Folder == Path.Combine(workshop, "11"));
		Assert.True(withBundle.Installed);
		// 6 is the byte count of "bundle", summed over the folder's files by GetItemInstallInfo.
		Assert.Equal(6ul, withBundle.SizeOnDisk);
		Assert.NotNull(withBundle.Bundle);
		Assert.Null(items.Single(i => i.Folder == Path.Combine(workshop, "22")).Bundle);
	}

	[Fact]
	public void AchievementsSetInSteamAreMirroredOnceStatsArrive()
	{
		Started();
		// ACH_MOSA was set in Steam before the manager started, so it shows locally only if the
		// received stats were mirrored.
		Assert.True(SteamStatsAndAchievements.IsAchieved(Achievement.ACH_MOSA));
		Assert.False(SteamStatsAndAchievements.IsAchieved(Achievement.ACH_MEGALODON));
	}

	[Fact]
	public void AchieveUnlocksShowsThePopupAndIsStored()
	{
		Started();
		StringWriter log = Scene.CaptureLog();
		int popups = Scene.Count<ArchievementDialogue>();
		// After Achieve and one frame the test expects the achievement locally and in Steam, one
		// more popup in the world and the unlock line in the log.
		SteamStatsAndAchievements.Achieve(Achievement.ACH_PIRATE_HAT);
		Engine.Frame();
		Assert.True(SteamStatsAndAchievements.IsAchieved(Achievement.ACH_PIRATE_HAT));
		Assert.True(InSteam(Achievement.ACH_PIRATE_HAT));
		Assert.Equal(popups + 1, Scene.Count<ArchievementDialogue>());
		Assert.Contains("Achievement 'ACH_PIRATE_HAT' unlocked!", log.ToString());
	}

	[Fact]
	public void CheatsUsedOrAllowedKeepAchievementsLocked()
	{
		Started();
		// Each cheat flag is set alone and reset before the next, so each must block on its own,
		// and later tests start with both off.
		PlayerCurrency.UsedCheat = true;
		SteamStatsAndAchievements.Achieve(Achievement.ACH_PIRATE_SABRE);
		PlayerCurrency.UsedCheat = false;
		PlayerCurrency.CheatsAllowed = true;
		SteamStatsAndAchievements.Achieve(Achievement.ACH_PIRATE_SABRE);
		PlayerCurrency.CheatsAllowed = false;
		Assert.False(SteamStatsAndAchievements.IsAchieved(Achievement.ACH_PIRATE_SABRE));
		Assert.False(InSteam(Achievement.ACH_PIRATE_SABRE));
	}

	[Fact]
	public void RedCrabLevelsUnlockOnlyInCrabMadness()
	{
		Started();
		Gameplay gameplay = JsonMonoSingleton<Gameplay, Gameplay.B, Gameplay.S, Gameplay.I, Gameplay.F>.Instance;
		RedCrab crab = new GameObject("crab").AddComponent<RedCrab>();
		new GameObject("Player").AddComponent<PlayerController>().CurrentLivingEntity = crab;
		crab.Level = 10;
		Engine.Frame();
		// Level 10 in Normal mode must unlock nothing; in Crab madness level 5 must unlock the
		// level-5 achievement but not the level-10 one.
		bool inNormalMode = SteamStatsAndAchievements.IsAchieved(Achievement.ACH_CRAB_LV5);
		gameplay.GameMode = Gameplay.Mode.Crab_madness;
		crab.Level = 5;
		Engine.Frame();
		// Normal mode is restored before the asserts, so a failing assert doesn't leave Crab
		// madness on for other tests.
		gameplay.GameMode = Gameplay.Mode.Normal;
		Assert.False(inNormalMode);
		Assert.True(SteamStatsAndAchievements.IsAchieved(Achievement.ACH_CRAB_LV5));
		Assert.False(SteamStatsAndAchievements.IsAchieved(Achievement.ACH_CRAB_LV10));
	}

	[Fact]
	public void LookupsGiveNullForAnIdNotInTheTable()
	{
		Started();
		Achievement unknown = (Achievement)99;
		Assert.Equal("crab_silver", SteamStatsAndAchievements.GetIcon(Achievement.ACH_CRAB_LV5));
		// An id outside the table gives the four-letter string "null", not a null reference.
		Assert.Equal("null", SteamStatsAndAchievements.GetName(unknown));
		Assert.Equal("null", SteamStatsAndAchievements.GetDescription(unknown));
		Assert.Equal("null", SteamStatsAndAchievements.GetHowTo(unknown));
		Assert.Equal("null", SteamStatsAndAchievements.GetIcon(unknown));
	}
}
}
