using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code.UI.Settings
{
public class Controls : MonoBehaviour
{
	public enum Setting
	{
		Action2,
	}

	Dictionary<Setting, KeyCode> keys = new Dictionary<Setting, KeyCode>
	{
		{ Setting.Action2, KeyCode.E },
	};

	/// <summary>
	/// The key bound to the setting, as a KeyCode number.
	/// </summary>
	public int Get(Setting setting)
	{
		return (int)keys[setting];
	}
}
}
