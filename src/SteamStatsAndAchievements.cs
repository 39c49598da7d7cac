/*
 * Tracks Steam achievements through Steamworks. OnEnable registers the stats callbacks, but only
 * once SteamManager reports that it is initialized. Update requests the current stats, and
 * OnUserStatsReceived marks them valid and copies each achievement's unlocked flag into a local
 * table. Only after that does Update check the crab-level achievements and flush pending stores.
 * Other code can unlock any entry through Achieve. The static getters read display data from the
 * same table.
 */
using UnityEngine;
using Steamworks;
using Assets.Code.GameLogic.UI.Settings;
using Assets.Code;
using Assets.Code.Libaries.Generic;
using Assets.Code.GameLogic.UI.Dialogues;
using Assets.Code.GameLogic.Things.Crabs;

public class SteamStatsAndAchievements : MonoBehaviour
{

	/// <summary>
	/// One table entry. m_bAchieved starts false and is overwritten from Steam when stats arrive;
	/// sprite is the sprite name passed to the popup.
	/// </summary>
	private class Achievement_t
	{
		public Achievement m_eAchievementID;
		public string m_strName;
		public string m_strDescription;
		public string sprite;
		public string m_howToGain;
		public bool m_bAchieved;

		public Achievement_t(Achievement achievementID, string name, string desc, string sprite, string howToGain)
		{
			m_eAchievementID = achievementID;
			m_strName = name;
			m_strDescription = desc;
			m_bAchieved = false;
			m_howToGain = howToGain;
			this.sprite = sprite;
		}
	}

	/// <summary>
	/// Each member's name, via ToString, is the achievement name sent to and read from Steam, so
	/// renaming a member changes which Steam achievement it refers to.
	/// </summary>
	public enum Achievement : int
	{
		ACH_CRAB_LV5,
		ACH_CRAB_LV10,
		ACH_CONQUEROR_CRAB,
		ACH_CONQUEROR_CRAB2,
		ACH_KING_OF_THE_OCEAN,
		ACH_PIRATE_HAT,
		ACH_PIRATE_SABRE,
		ACH_XMAS_BIBOS_ROBOT,
		ACH_XMAS_BIBOS_BONE,
		ACH_XMAS_ALPHA_GREATWHITE,
		ACH_XMAS_MECHA_GREATWHITE,
		ACH_MOSA,
		ACH_MEGALODON,
		ACH_ARAPAIMA,
		ACH_HALLOWEEN_50,
		ACH_HALLOWEEN_100,
		ACH_HALLOWEEN_150,
		ACH_HALLOWEEN_200,
		ACH_HALLOWEEN_250,
		ACH_HALLOWEEN_300,
		ACH_XMAS_MECHA_EEL,
		ACH_XMAS_PUGBOS,
		ACH_XMAS_SERPENT_EEL,
	};

	/// <summary>
	/// Every enum member has exactly one entry here, in a different order than the enum. Lookups go
	/// through Array.Find by ID, so the order does not matter, but an ID with no entry would not be
	/// found.
	/// </summary>
	Achievement_t[] m_Achievements = new Achievement_t[] {
		new Achievement_t(Achievement.ACH_CRAB_LV5, "巨 蟹 ", "将 蟹 升 到 5级 ", "crab_silver", "将 蟹 升 到 5级 "),
		new Achievement_t(Achievement.ACH_CRAB_LV10, "蟹 王 ",  "将 蟹 升 到 10级 ", "crab_gold", "将 蟹 升 到 10级 "),
		new Achievement_t(Achievement.ACH_CONQUEROR_CRAB, "Conqueror crab April 2016",  "以 蟹 王 身 份 击 败 魔 鬼 蟹 王 并 夺 取 权 杖 。 （ 2016特 殊 成 就 ） ", "crab_conqueror", "以 蟹 王 身 份 击 败 魔 鬼 蟹 王 并 夺 取 权 杖 。 "),
		new Achievement_t(Achievement.ACH_CONQUEROR_CRAB2, "征 服 者 蟹 ", "以 蟹 王 身 份 击 败 魔 鬼 蟹 王 并 夺 取 权 杖 。 ", "crab_conqueror", "以 蟹 王 身 份 击 败 魔 鬼 蟹 王 并 夺 取 权 杖 。 "),
		new Achievement_t(Achievement.ACH_KING_OF_THE_OCEAN, "海 洋 之 主 ", "击 败 大 白 鲨 ！ ", "king_of_the_ocean", "Defeat the Great white shark in Coral reef map."),
		new Achievement_t(Achievement.ACH_PIRATE_HAT, "船 舱 侍 者 ",  "收 集 5枚 海 盗 硬 币 ！ ", "cabin_boy", "以 海 盗 蟹 身 份 将 5枚 海 盗 硬 币 拖 进 宝 箱 里 ！ "),
		new Achievement_t(Achievement.ACH_PIRATE_SABRE, "大 副 ",  "收 集 10枚 海 盗 硬 币 ！ ", "first_mate", "以 海 盗 蟹 身 份 将 10枚 海 盗 硬 币 拖 进 宝 箱 里 ！ "),
		new Achievement_t(Achievement.ACH_XMAS_BIBOS_ROBOT, "机 甲 绿 食 人 鱼 ",  "圣 诞 节 快 乐 ！ ", "bibos_robot", "只 在 圣 诞 节 活 动 中 可 用 。 — — 在 河 流 地 图 中 打 开 礼 物 "),
		new Achievement_t(Achievement.ACH_XMAS_MECHA_GREATWHITE, "机 甲 鲨 鱼 ",  "圣 诞 节 快 乐 ！ ", "mecha_great", "只 在 圣 诞 节 活 动 中 可 用 。 — — 在 河 流 地 图 中 打 开 礼 物 "),
		new Achievement_t(Achievement.ACH_XMAS_BIBOS_BONE, "化 石 绿 食 人 鱼 ",  "圣 诞 节 快 乐 ！ ", "bibos_bone", "只 在 圣 诞 节 活 动 中 可 用 。 — — 在 河 流 地 图 中 打 开 礼 物 "),
		new Achievement_t(Achievement.ACH_XMAS_ALPHA_GREATWHITE, "精 英 大 白 鲨 ",  "圣 诞 节 快 乐 ！ ", "alpha_greatwhite", "只 在 圣 诞 节 活 动 中 可 用 。 — — 在 河 流 地 图 中 打 开 礼 物 "),
		new Achievement_t(Achievement.ACH_MOSA, "白 垩 纪 爬 鱼 ",  "击 败 倾 齿 龙 ！ ", "mosa-achievment", "在 大 地 图 中 击 败 倾 齿 龙 。 "),
		new Achievement_t(Achievement.ACH_MEGALODON, "巨 齿 ", "击 败 巨 齿 鲨 ！ ", "megalodon", "在 大 地 图 中 击 败 巨 齿 鲨 。 "),
		new Achievement_t(Achievement.ACH_ARAPAIMA,"河 流 女 王 ",  "击 败 巨 滑 舌 鱼 ！ ", "river-queen", "在 河 流 地 图 中 击 败 巨 滑 舌 鱼 。 "),
		new Achievement_t(Achievement.ACH_HALLOWEEN_50, "银 色 南 瓜 ",  "在 不 死 亡 的 情 况 下 吃 掉 50颗 糖 果 。 ", "Hallowen-silver", "只 在 万 圣 节 活 动 中 可 用 — — 在 不 死 亡 的 情 况 下 吃 掉 50颗 糖 果 。 "),
		new Achievement_t(Achievement.ACH_HALLOWEEN_100, "金 色 南 瓜 ",  "在 不 死 亡 的 情 况 下 吃 掉 100颗 糖 果 。 ", "Hallowen-gold", "只 在 万 圣 节 活 动 中 可 用 — — 在 不 死 亡 的 情 况 下 吃 掉 100颗 糖 果 。 "),
		new Achievement_t(Achievement.ACH_HALLOWEEN_150, "血 腥 南 瓜 ",  "在 不 死 亡 的 情 况 下 吃 掉 150颗 糖 果 。 ", "Hallowen-red", "只 在 万 圣 节 活 动 中 可 用 — — 在 不 死 亡 的 情 况 下 吃 掉 150颗 糖 果 。 "),
		new Achievement_t(Achievement.ACH_HALLOWEEN_200, "剧 毒 南 瓜 ",  "在 不 死 亡 的 情 况 下 吃 掉 200颗 糖 果 。 ", "Hallowen-green", "只 在 万 圣 节 活 动 中 可 用 — — 在 不 死 亡 的 情 况 下 吃 掉 200颗 糖 果 。 "),
		new Achievement_t(Achievement.ACH_HALLOWEEN_250, "传 奇 南 瓜 ",  "在 不 死 亡 的 情 况 下 吃 掉 250颗 糖 果 。 ", "Hallowen-blue", "只 在 万 圣 节 活 动 中 可 用 — — 在 不 死 亡 的 情 况 下 吃 掉 250颗 糖 果 。 "),
		new Achievement_t(Achievement.ACH_HALLOWEEN_300, "Literal Catfish",  "Eat 300 candy without dying.", "Hallowen-meow", "Available only during Halloween event - Eat 300 candy without dying."),
		new Achievement_t(Achievement.ACH_XMAS_MECHA_EEL, "机 甲 鳗 鱼 ",  "圣 诞 节 快 乐 ！ ", "eel_robot", "只 在 圣 诞 节 活 动 中 可 用 。 — — 在 河 流 地 图 中 打 开 礼 物 "),
		new Achievement_t(Achievement.ACH_XMAS_PUGBOS, "Pugbos", "圣 诞 节 快 乐 ！ ", "pugbos", "只 在 圣 诞 节 活 动 中 可 用 。 — — 在 河 流 地 图 中 打 开 礼 物 "),
		new Achievement_t(Achievement.ACH_XMAS_SERPENT_EEL, "Moray Dragon", "圣 诞 节 快 乐 ！ ", "moray-dragon", "只 在 圣 诞 节 活 动 中 可 用 。 — — 在 河 流 地 图 中 打 开 礼 物 "),
	};

	/// <summary>
	/// Cached app ID, used to drop callbacks that belong to other games.
	/// </summary>
	private CGameID m_GameID;

	/// <summary>
	/// Stays false until RequestCurrentStats returns true, so a failed request is sent again on the
	/// next frame.
	/// </summary>
	private bool m_bRequestedStats;
	/// <summary>
	/// Set by a successful OnUserStatsReceived; no unlock checks run while it is false.
	/// </summary>
	private bool m_bStatsValid;
	/// <summary>
	/// A store is pending: set by UnlockAchievement and cleared once StoreStats returns true.
	/// </summary>
	private bool m_bStoreStats;

	/// <summary>
	/// The callback handles are kept in fields so the registrations stay referenced for the
	/// component's lifetime.
	/// </summary>
	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;

	private static SteamStatsAndAchievements _instance;

	public static SteamStatsAndAchievements Instance
	{
		get
		{
			// The Unity bool test also treats a destroyed instance as missing. The prefab's Awake
			// already sets _instance during Instantiate; this assignment then stores the component
			// found on the clone.
			if (!_instance)
				_instance =
					(Instantiate(Resources.Load("#Steammanager")) as GameObject)
							.GetComponent<SteamStatsAndAchievements>();
			return _instance;
		}
		private set { _instance = value; }
	}

	void Awake()
	{
		// The latest Awake wins; an earlier instance is not destroyed.
		Instance = this;
	}

	void OnEnable()
	{
		// If Steam is not ready at enable time, no callbacks are registered and m_GameID keeps its
		// default value. This does not run again unless the component is re-enabled.
		if (!SteamManager.Initialized)
			return;

		// Cache the GameID for use in the Callbacks
		m_GameID = new CGameID(SteamUtils.GetAppID());

		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

		// These need to be reset to get the stats upon an Assembly reload in the Editor.
		 m_bRequestedStats = false;
		 m_bStatsValid = false;
	}


	void Update()
	{
		if (!SteamManager.Initialized)
			return;

		if (!m_bRequestedStats)
		{
			// Is Steam Loaded? if no, can't get stats, done
			if (!SteamManager.Initialized)
			{
				m_bRequestedStats = true;
				return;
			}

			// If yes, request our stats
			m_bRequestedStats = SteamUserStats.RequestCurrentStats();
		}

		// Waiting for valid stats means each m_bAchieved already reflects Steam before any unlock
		// is judged, so an achievement Steam already holds is not unlocked again.
		if(!m_bStatsValid)
			return;

		// Only the crab-level achievements are checked by polling, and only in Crab_madness mode.
		// All other entries are unlocked through Achieve.
		if (JsonMonoSingleton<Gameplay, Gameplay.B, Gameplay.S, Gameplay.I, Gameplay.F>.Instance.GameMode == Gameplay.Mode.Crab_madness)
		{
			if (PlayerController.Instance != null)
			{
				LivingEntity a = PlayerController.Instance.CurrentLivingEntity;
				if (a != null)
				{
					for (int i = 0; i < m_Achievements.Length; i++)
					{
						Achievement_t ach = m_Achievements[i];

						// UnlockAchievement sets m_bAchieved, which stops a repeat. If it returns
						// early because of the cheat flags, the entry stays unachieved and is
						// checked again on the next frame.
						if (!IsAchieved(ach.m_eAchievementID))
						{
							switch (ach.m_eAchievementID)
							{
								case Achievement.ACH_CRAB_LV5:
									// A red crab at level 10 fails neither test, so one pass of
									// the loop unlocks both the LV5 and the LV10 entries, each
									// showing its own popup.
									if (a is RedCrab && a.Level >= 5)
										UnlockAchievement(ach);
									break;

								case Achievement.ACH_CRAB_LV10:
									if (a is RedCrab && a.Level >= 10)
										UnlockAchievement(ach);
									break;
							}
						}
					}
				}
			}
		}

		// StoreStats runs here, deferred from UnlockAchievement, so several unlocks in one frame
		// share one call. A false result keeps the flag set and retries next frame; the outcome
		// arrives in OnUserStatsStored.
		if (m_bStoreStats)
		{
			// store stats
			m_bStoreStats = !SteamUserStats.StoreStats();
		}

	}

	/// <summary>
	/// These getters return the literal text "null", not a null reference, for an ID with no entry.
	/// Each call scans the table and may create the instance through Instance.
	/// </summary>
	public static string GetName(Achievement achievementId)
	{
		Achievement_t ach = System.Array.Find(Instance.m_Achievements, t => t.m_eAchievementID == achievementId);
		if (ach == null) return "null";
		return ach.m_strName;
	}

	public static string GetDescription(Achievement achievementId)
	{
		Achievement_t ach = System.Array.Find(Instance.m_Achievements, t => t.m_eAchievementID == achievementId);
		if (ach == null) return "null";
		return ach.m_strDescription;
	}

	public static string GetHowTo(Achievement achievementId)
	{
		Achievement_t ach = System.Array.Find(Instance.m_Achievements, t => t.m_eAchievementID == achievementId);
		if (ach == null) return "null";
		return ach.m_howToGain;
	}

	public static string GetIcon(Achievement achievementId)
	{
		Achievement_t ach = System.Array.Find(Instance.m_Achievements, t => t.m_eAchievementID == achievementId);
		if (ach == null) return "null";
		return ach.sprite;
	}

	/// <summary>
	/// Reads the cached flag, which stays false until stats arrive from Steam or an unlock is made
	/// locally.
	/// </summary>
	public static bool IsAchieved(Achievement achievementId)
	{
		Achievement_t ach = System.Array.Find(Instance.m_Achievements, t => t.m_eAchievementID == achievementId);
		return ach.m_bAchieved;
	}

	void UnlockAchievement(Achievement_t achievement)
	{
		// When cheats were used or are allowed, nothing is recorded, sent or shown.
		if (PlayerCurrency.UsedCheat || PlayerCurrency.CheatsAllowed)
			return;

		achievement.m_bAchieved = true;

		// The local flag is set before Steam confirms it. Steam's answer only shows up as a log
		// line in OnAchievementStored.
		SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
		m_bStoreStats = true;

		// The popup is shown for every call that gets past the cheat check, whatever Steam's
		// result is.
		ArchievementDialogue.Show(achievement.m_strName, achievement.m_strDescription, achievement.sprite);
	}



	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		if (!SteamManager.Initialized)
			return;

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				Debug.Log("Received stats and achievements from Steam\n");

				// The flag is set before the loop, so the next Update starts the unlock checks
				// with the copied flags.
				m_bStatsValid = true;

				// fetch achievement status
				foreach (Achievement_t ach in m_Achievements)
				{
					// The out argument writes Steam's state straight into the cached entry.
					bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
					if (!ret)
					{
						Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
					}
				}
			}
			else
			{
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				Debug.Log("StoreStats - success");
			}
			else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
			{
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				Debug.Log("StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				// With this game's ID and an OK result, the call passes both checks in
				// OnUserStatsReceived and re-reads every achievement flag.
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived(callback);
			}
			else
			{
				Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	private void OnAchievementStored(UserAchievementStored_t pCallback)
	{
		// We may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			// A max progress of 0 is logged as a full unlock; any other value is logged as a
			// progress update.
			if (0 == pCallback.m_nMaxProgress)
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			}
			else
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}

	/// <summary>
	/// Public entry point for unlocks raised elsewhere. An unknown ID is ignored. It checks neither
	/// IsAchieved nor m_bStatsValid, so calling it again sets the achievement again and shows the
	/// popup again.
	/// </summary>
	public static void Achieve(Achievement achievementId)
	{
		Achievement_t ach = System.Array.Find(Instance.m_Achievements, t => t.m_eAchievementID == achievementId);
		if (ach == null) return;
		Instance.UnlockAchievement(ach);
	}
}
