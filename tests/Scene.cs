/*
 * Helpers the tests share over the engine's single world: loading a prefab into it, running
 * frames, reading a private field by reflection, counting objects that carry a component, and
 * sending console output to a string.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The tests share the stand-in engine's one world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
static class Scene
{
	public static GameObject Load(string path)
	{
		return (GameObject)Object.Instantiate(Resources.Load(path));
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	public static T Field<T>(object owner, string name)
	{
		// A field not found gives null from GetField, and GetValue then throws.
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
	}

	public static int Count<T>()
	{
		return Engine.world.Count(g => g.GetComponent<T>() != null);
	}

	public static StringWriter CaptureLog()
	{
		StringWriter log = new StringWriter();
		// The redirect stays for later tests; Debug writes to Console, so the log catches it.
		Console.SetOut(log);
		return log;
	}
}
}
