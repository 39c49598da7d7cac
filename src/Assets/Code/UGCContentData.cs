using UnityEngine;

namespace Assets.Code
{
public class UGCContentData
{
	public bool Installed;
	public ulong SizeOnDisk;
	public string Folder;
	public uint TimeStamp;
	/// <summary>
	/// The item's ModContent bundle; null when it has none.
	/// </summary>
	public AssetBundle Bundle;

	public UGCContentData(bool installed, ulong sizeOnDisk, string folder, uint timeStamp)
	{
		Installed = installed;
		SizeOnDisk = sizeOnDisk;
		Folder = folder;
		TimeStamp = timeStamp;
	}
}
}
