using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh PlayerPrefs.txt and the game's statics as at start-up, loads its
/// level through the player's builders and sends what the player sends; what prints is kept.
/// </summary>
public abstract class Play {
	protected readonly StringWriter output = new StringWriter();

	// The game's statics as at start-up; arrays and lists are copied afresh for each test.
	static readonly Dictionary<FieldInfo, object> statics = new Dictionary<FieldInfo, object>();

	static Play()
	{
		foreach (Type type in typeof(MainGame).Assembly.GetTypes()) {
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (!field.IsLiteral) statics[field] = field.GetValue(null);
			}
		}
	}

	protected Play()
	{
		File.Delete("PlayerPrefs.txt");
		foreach (KeyValuePair<FieldInfo, object> start in statics) {
			object value = start.Value;
			if (value is Array) value = ((Array)value).Clone();
			else if (value is IList) value = Activator.CreateInstance(value.GetType());
			start.Key.SetValue(null, value);
		}
		Engine.quit = false;
		Console.SetOut(output);
		Scenes.Register();
	}

	protected static void Load(string level)
	{
		UnityEngine.Random.seed = 1;
		Engine.Load(level);
		Engine.Frame();
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Program.Command(command);
	}

	protected static GameObject Tagged(string tag)
	{
		return GameObject.FindGameObjectWithTag(tag);
	}

	protected static string Texture(GameObject drawn)
	{
		Texture2D texture = drawn.GetComponent<Renderer>().material.mainTexture;
		return texture == null ? null : texture.name;
	}
}
