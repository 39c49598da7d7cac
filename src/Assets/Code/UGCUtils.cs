using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Code
{
public static class UGCUtils
{
	/// <summary>
	/// The subscribed workshop items, read by SteamManager on its first frame.
	/// </summary>
	public static List<UGCContentData> LoadedUGCContent = new List<UGCContentData>();

	public static void LoadAssetbundle(string folder, string name, UGCContentData data)
	{
		data.Bundle = AssetBundle.LoadFromFile(Path.Combine(folder, name));
	}
}
}
