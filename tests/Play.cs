using System;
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

	protected Play()
	{
		File.Delete("PlayerPrefs.txt");
		foreach (Type type in typeof(MainGame).Assembly.GetTypes()) {
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (!field.IsLiteral) field.SetValue(null, null);
			}
			if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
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
