using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Steamworks;
using Assets.Code;
using Assets.Code.GameLogic.UI.Dialogues;

//
// The SteamManager provides a base implementation of Steamworks.NET on which you can build upon.
// It handles the basics of starting up and shutting down the SteamAPI for use.
//
[DisallowMultipleComponent]
class SteamManager : MonoBehaviour
{
	/// <summary>
	/// Points at the one live manager. It is cleared only when that instance is destroyed.
	/// </summary>
	private static SteamManager s_instance;
	private bool _searchedForSubscribedItems;
	/// <summary>
	/// Set only after SteamAPI.Init succeeds and never reset, so a second manager in the same
	/// session throws in Awake.
	/// </summary>
	private static bool s_EverInitialized;
	private bool m_bInitialized;
	private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

	/// <summary>
	/// Reading Instance creates the manager on a new GameObject if none exists, so checking
	/// Initialized is enough to start the Steam API.
	/// </summary>
	private static SteamManager Instance
	{
		get
		{
			return s_instance ?? (new GameObject("$Steamworks").AddComponent<SteamManager>());
		}
	}

	public static bool Initialized
	{
		get
		{
			return Instance.m_bInitialized;
		}
	}

	private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
	{
		Debug.LogWarning(pchDebugText);
	}

	void Awake()
	{
		// Only one instance of SteamManager at a time!
		if (s_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = this;

		if (s_EverInitialized)
		{
			// This is almost always an error.
			// The most common case where this happens is when SteamManager gets destroyed because of Application.Quit(),
			// and then some Steamworks code in some other OnDestroy gets run afterwards, which will create a new SteamManager
			// you will then get this error.
			throw new System.Exception("Tried to Initialize the SteamAPI twice in one session!");
		}

		// We want our SteamManager Instance to persist across scenes.
		DontDestroyOnLoad(gameObject);

		if (!Packsize.Test())
		{
			Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
		}

		if (!DllCheck.Test())
		{
			Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
		}

		try
		{			
			// If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the 
			// Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.
			if (Steamworks.SteamAPI.RestartAppIfNecessary((AppId_t)429050))
			{
				// The game quits here with m_bInitialized still false, so the rest of this run
				// does no Steam work.
				Debug.Log("Restart nessesary");
				Application.Quit();
				return;
			}
		}
		catch (System.DllNotFoundException e)
		{ // We catch this exception here, as it will be the first occurence of it.
			Dialogue.ShowFatal("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location.");
			Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);
			return;
		}

		// Initializes the Steamworks API.
		// If this returns false then this indicates one of the following conditions:
		// [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
		// [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code]steam_appid.txt[/code] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code]steam_appid.txt[/code] file.
		// [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
		// [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
		// [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
		// Valve's documentation for this is located here:
		// http://partner.steamgames.com/documentation/bootstrap_problems
		m_bInitialized = Steamworks.SteamAPI.Init();
		// On failure, s_EverInitialized stays false, and Update, the warning hook and the shutdown
		// in OnDestroy are all skipped.
		if (!m_bInitialized)
		{
			Dialogue.ShowFatal("需 运 行 Steam客 户 端 并 登 录 。 \n\n SteamAPI.Init() == FALSE");
			return;
		}

		s_EverInitialized = true;
	}


	// This should only ever get called on first load and after an Assembly reload, You should never Disable the Steamworks Manager yourself.
	void OnEnable()
	{
		if (s_instance == null)
		{
			s_instance = this;
		}

		if (!m_bInitialized)
			return;

		// The hook is kept in a field so the delegate stays referenced while Steam holds it.
		if (m_SteamAPIWarningMessageHook == null)
		{
			// Set up our callback to receive warning messages from Steam.
			// You must launch with "-debug_steamapi" in the launch args to receive warnings.
			m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
			SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
		}

	}

	// OnApplicationQuit gets called too early to shutdown the SteamAPI.
	// Because the SteamManager should be persistent and never disabled or destroyed we can shutdown the SteamAPI here.
	// Thus it is not recommended to perform any Steamworks work in other OnDestroy functions as the order of execution can not be garenteed upon Shutdown. Prefer OnDisable().
	void OnDestroy()
	{
		// A duplicate destroyed in Awake must not shut down the API owned by the live instance.
		if (s_instance != this)
			return;

		s_instance = null;

		if (!m_bInitialized)
			return;

		Steamworks.SteamAPI.Shutdown();
	}

	void Update()
	{

		if (!m_bInitialized)
			return;

		// Subscribed content is enumerated once, on the first frame after initialization. The list
		// is replaced, not appended to.
		if (!_searchedForSubscribedItems)
		{
			UGCUtils.LoadedUGCContent = new List<UGCContentData>();
			_searchedForSubscribedItems = true;

			// Only the first 100 subscribed items are read. Any beyond that are not loaded.
			PublishedFileId_t[] ids = new PublishedFileId_t[100];
			uint numLoaded = SteamUGC.GetSubscribedItems(ids, (uint)ids.Length);
			for (int i = 0; i < numLoaded; i++)
			{
				PublishedFileId_t id = ids[i];
				Debug.Log(id);
				ulong punSizeOnDisk;
				string pchFolder;
				uint punTimeStamp;
				// 1024 is the size of the folder path buffer. Every item is recorded, including
				// ones that report as not installed.
				bool loaded = SteamUGC.GetItemInstallInfo(id, out punSizeOnDisk, out pchFolder, 1024, out punTimeStamp);

				UGCContentData ugcData = new UGCContentData(loaded, punSizeOnDisk, pchFolder, punTimeStamp);
				UGCUtils.LoadAssetbundle(pchFolder, "ModContent", ugcData);
				UGCUtils.LoadedUGCContent.Add(ugcData);
			}
		}

		// Run Steam client callbacks
		try
		{
			// All Steam callbacks, including the stats callbacks of SteamStatsAndAchievements, are
			// dispatched from here, so they only arrive while this component updates. An exception
			// from a handler is logged instead of leaving Update.
			Steamworks.SteamAPI.RunCallbacks();
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}
	}
}
