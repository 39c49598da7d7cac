// Stand-in for the Unity engine's player loop and its Time, Input, Application and Debug.
// Engine is this stand-in's own: Engine.Frame() runs one frame, Engine.Hold(key, down) presses
// and releases keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> world = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		static readonly List<Tuple<MonoBehaviour, IEnumerator, float>> waiting = new List<Tuple<MonoBehaviour, IEnumerator, float>>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static bool quit;
		static int frames;

		public static void Hold(KeyCode key, bool down)
		{
			if (down)
				held.Add(key);
			else
				held.Remove(key);
		}

		/// <summary>
		/// Runs pending Starts, then FixedUpdate, Update, the coroutines whose wait is over and the
		/// destroys, and advances the time by one fixed step. False once Application.Quit was called.
		/// </summary>
		public static bool Frame()
		{
			foreach (Component c in Live().Where(c => started.Add(c)))
				Send(c, "Start");
			// As in Unity, a behaviour enabled after the Starts waits for its Start before it updates.
			foreach (Component c in Live().Where(started.Contains))
				Send(c, "FixedUpdate");
			foreach (Component c in Live().Where(started.Contains))
				Send(c, "Update");
			foreach (var w in waiting.ToList().Where(w => w.Item3 <= Time.time))
			{
				waiting.Remove(w);
				Resume(w.Item1, w.Item2);
			}
			doomed.ToList().ForEach(Kill);
			doomed.Clear();
			// As in Unity, a destroyed behaviour's coroutines stop.
			waiting.RemoveAll(w => !w.Item1);
			Time.time = ++frames * Time.fixedDeltaTime;
			return !quit;
		}

		static List<Component> Live()
		{
			return world.Where(g => g.activeSelf).SelectMany(g => g.components).ToList();
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed)
				return;
			foreach (Component c in g.components)
			{
				if (g.activeSelf)
					Send(c, "OnDisable");
				Send(c, "OnDestroy");
				c.destroyed = true;
			}
			g.destroyed = true;
			world.Remove(g);
			g.children.ForEach(Kill);
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				waiting.Add(Tuple.Create(owner, routine, Time.time + (wait == null ? 0 : wait.seconds)));
			}
		}

		/// <summary>
		/// Calls a message by name on the most derived type that declares it, whatever its access.
		/// An exception thrown in it is logged, and the caller goes on.
		/// </summary>
		internal static void Send(Component c, string message)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null)
					continue;
				try
				{
					m.Invoke(c, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
				return;
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }

		public static float fixedDeltaTime
		{
			get { return 0.02f; }
		}
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key)
		{
			return Engine.held.Contains(key);
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message, Object context)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine(exception);
		}
	}
}
