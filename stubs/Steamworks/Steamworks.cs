// Stand-in for Steamworks.NET and the Steam client: an app store that, by default, answers that the
// game was not launched by Steam. Its one switch, SteamAPI.LaunchedApp, is set only by a test's own
// call. Results are queued and handed to the callbacks on RunCallbacks; achievements live in memory;
// workshop items are the id-named sub-folders of SteamUGC.WorkshopFolder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Steamworks
{
	public struct AppId_t
	{
		public uint value;

		public static explicit operator AppId_t(uint value)
		{
			return new AppId_t { value = value };
		}
	}

	public struct CGameID
	{
		readonly ulong value;

		public CGameID(AppId_t app)
		{
			value = app.value;
		}

		public static explicit operator ulong(CGameID id)
		{
			return id.value;
		}
	}

	public struct PublishedFileId_t
	{
		public ulong value;

		public override string ToString()
		{
			return value.ToString();
		}
	}

	public enum EResult
	{
		k_EResultOK,
		k_EResultInvalidParam,
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	public delegate void SteamAPIWarningMessageHook_t(int severity, StringBuilder text);

	public static class Packsize
	{
		/// <summary>
		/// Always true here; Steamworks.NET's Packsize.Test checks that its structs' sizes match
		/// the platform's packing.
		/// </summary>
		public static bool Test()
		{
			return true;
		}
	}

	public static class DllCheck
	{
		public static bool Test()
		{
			return true;
		}
	}

	public static class SteamAPI
	{
		/// <summary>
		/// The app that a signed-in Steam client launched: none by default.
		/// </summary>
		public static AppId_t? LaunchedApp;

		static readonly Queue<Action> results = new Queue<Action>();

		internal static void Post<T>(T result)
		{
			results.Enqueue(() => Callback<T>.Deliver(result));
		}

		public static bool RestartAppIfNecessary(AppId_t app)
		{
			return LaunchedApp?.value != app.value;
		}

		public static bool Init()
		{
			return LaunchedApp != null;
		}

		public static void Shutdown()
		{
			results.Clear();
		}

		public static void RunCallbacks()
		{
			while (results.Count > 0)
				results.Dequeue()();
		}
	}

	public sealed class Callback<T>
	{
		static readonly List<Action<T>> handlers = new List<Action<T>>();

		public static Callback<T> Create(Action<T> func)
		{
			handlers.Add(func);
			return new Callback<T>();
		}

		internal static void Deliver(T result)
		{
			handlers.ToList().ForEach(h => h(result));
		}
	}

	public static class SteamClient
	{
		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t hook)
		{
			// Steam's warnings come only with -debug_steamapi; this stand-in has none.
		}
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID()
		{
			return SteamAPI.LaunchedApp.GetValueOrDefault();
		}
	}

	public static class SteamUserStats
	{
		static readonly HashSet<string> achieved = new HashSet<string>();
		static readonly List<string> unstored = new List<string>();

		static ulong Game
		{
			get { return (ulong)new CGameID(SteamUtils.GetAppID()); }
		}

		public static bool RequestCurrentStats()
		{
			SteamAPI.Post(new UserStatsReceived_t { m_nGameID = Game, m_eResult = EResult.k_EResultOK });
			return true;
		}

		/// <summary>
		/// Always true here, for any name and even before stats arrive; Steam returns false until
		/// RequestCurrentStats' callback has come or when the name is unknown.
		/// </summary>
		public static bool GetAchievement(string name, out bool isAchieved)
		{
			isAchieved = achieved.Contains(name);
			return true;
		}

		/// <summary>
		/// Takes any name at any time here; Steam refuses an unknown name, or any name before the
		/// stats have arrived.
		/// </summary>
		public static bool SetAchievement(string name)
		{
			achieved.Add(name);
			unstored.Add(name);
			return true;
		}

		public static bool StoreStats()
		{
			SteamAPI.Post(new UserStatsStored_t { m_nGameID = Game, m_eResult = EResult.k_EResultOK });
			unstored.ForEach(name => SteamAPI.Post(new UserAchievementStored_t { m_nGameID = Game, m_rgchAchievementName = name }));
			unstored.Clear();
			return true;
		}
	}

	public static class SteamUGC
	{
		public static string WorkshopFolder = "workshop";

		public static uint GetSubscribedItems(PublishedFileId_t[] ids, uint max)
		{
			string[] items = Directory.Exists(WorkshopFolder) ? Directory.GetDirectories(WorkshopFolder) : new string[0];
			uint count = 0;
			foreach (string item in items.Take((int)max))
				ids[count++] = new PublishedFileId_t { value = ulong.Parse(Path.GetFileName(item)) };
			return count;
		}

		/// <summary>
		/// pathSize is ignored here, while Steam cuts the returned path to that size.
		/// </summary>
		public static bool GetItemInstallInfo(PublishedFileId_t id, out ulong size, out string path, uint pathSize, out uint timeStamp)
		{
			DirectoryInfo folder = new DirectoryInfo(Path.Combine(WorkshopFolder, id.ToString()));
			bool installed = folder.Exists;
			path = installed ? folder.FullName : "";
			size = installed ? (ulong)folder.GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0;
			timeStamp = installed ? (uint)new DateTimeOffset(folder.LastWriteTimeUtc).ToUnixTimeSeconds() : 0;
			return installed;
		}
	}
}
