using Assets.Code.Generic;
using UnityEngine;

namespace Assets.Code.Libaries.Generic
{
/// <summary>
/// A settings singleton whose bool, string, int and float settings are named by B, S, I and F.
/// </summary>
public class JsonMonoSingleton<T, B, S, I, F> : MonoBehaviour where T : JsonMonoSingleton<T, B, S, I, F>
{
	public static T Instance
	{
		get { return Monosingleton<T>.Instance; }
	}
}
}
