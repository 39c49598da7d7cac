// Stand-in for the Unity engine's UnityEngine.Object, GameObject, Component, MonoBehaviour,
// Transform and Resources: only what this project's scripts call. Prefabs are plain text (see
// Resources.Load).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // Equals stays by reference, as in Unity
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			return Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		/// <summary>
		/// Builds a GameObject from a prefab that Resources.Load returned: one line a component.
		/// "Type" puts the component on the root; "field Type" puts it on a child object and sets
		/// the root components' field of that name to it. Awake and OnEnable run once all is set.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject root = new GameObject(original.name + "(Clone)");
			foreach (string[] line in ((Prefab)original).lines.Select(l => l.Split(' ')))
			{
				if (line.Length == 1)
				{
					root.Add(Type.GetType(line[0]));
					continue;
				}
				GameObject child = new GameObject(line[0]);
				root.children.Add(child);
				Component part = child.Add(Type.GetType(line[1]));
				foreach (Component c in root.components)
				{
					FieldInfo field = c.GetType().GetField(line[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (field != null)
						field.SetValue(c, part);
				}
			}
			foreach (GameObject g in root.children.Prepend(root))
				g.components.ForEach(c => g.Wake(c));
			return root;
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.doomed.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// No scene is ever unloaded here.
		}
	}

	internal class Prefab : Object
	{
		internal string[] lines;
	}

	public static class Resources
	{
		/// <summary>
		/// Reads Resources/path.prefab beside the assembly; null when there is none.
		/// </summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
			return File.Exists(file) ? new Prefab { name = Path.GetFileName(path), lines = File.ReadAllLines(file) } : null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly List<GameObject> children = new List<GameObject>();
		public readonly Transform transform = new Transform();
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			Engine.world.Add(this);
		}

		internal Component Add(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		internal void Wake(Component c)
		{
			if (!activeSelf)
				return;
			Engine.Send(c, "Awake");
			Engine.Send(c, "OnEnable");
		}

		public T AddComponent<T>() where T : Component
		{
			Component c = Add(typeof(T));
			Wake(c);
			return (T)c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			components.ForEach(c => Engine.Send(c, value ? "OnEnable" : "OnDisable"));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(this, routine);
		}
	}

	/// <summary>
	/// Objects have no parents here, so position and localPosition are the same.
	/// </summary>
	public class Transform
	{
		public Vector3 localScale = Vector3.one;
		public Vector3 localPosition;

		public Vector3 position
		{
			get { return localPosition; }
			set { localPosition = value; }
		}
	}
}
