// Stand-in for the Unity engine's value types, assets and attributes that this project uses.
// There is no art here: a texture is blank and an animation has no clips.
using System;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one
		{
			get { return new Vector3(1, 1, 1); }
		}

		public static Vector3 up
		{
			get { return new Vector3(0, 1, 0); }
		}

		public static Vector3 operator *(Vector3 v, float d)
		{
			return new Vector3(v.x * d, v.y * d, v.z * d);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		E = 101,
	}

	public class Texture2D : Object
	{
	}

	public class Animation : Component
	{
		public bool Play(string animation)
		{
			return false;
		}
	}

	public class AssetBundle : Object
	{
		/// <summary>
		/// Null when no file is there.
		/// </summary>
		public static AssetBundle LoadFromFile(string path)
		{
			return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null;
		}
	}

	public class MultilineAttribute : Attribute
	{
		public MultilineAttribute(int lines)
		{
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class DisallowMultipleComponent : Attribute
	{
	}
}
