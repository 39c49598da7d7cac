using UnityEngine;

namespace Assets.Code.Generic
{
/// <summary>
/// The one T, made on its own GameObject on first use.
/// </summary>
public class Monosingleton<T> where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}
}
}
