using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh PlayerPrefs.txt, the game's statics as at start-up and the engine's
/// clock at 0, whatever test ran before; it loads its level through the player's builders and sends
/// what the player sends; what prints is kept.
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
		typeof(Engine).GetField("frame", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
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

	protected static Vector3 Head()
	{
		return Tagged("SNAKE_HEAD").transform.position;
	}

	// The way a head is stepping now: from the cell it left to the one it moves into.
	protected static Vector2 Heading(Vector2 to, Vector2 from)
	{
		return new Vector2(Mathf.Abs(to.x - from.x) < 0.01f ? 0 : to.x - from.x, Mathf.Abs(to.y - from.y) < 0.01f ? 0 : to.y - from.y);
	}

	protected static GameObject Place(string prefab, Vector2 at)
	{
		GameObject placed = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/" + prefab));
		placed.transform.position = new Vector3(at.x, at.y, 0);
		return placed;
	}

	// Puts an apple in the cell that a head moves into, and lets it be eaten.
	protected static void Feed(string apple, Vector2 cell)
	{
		Place(apple, cell);
		Do("wait 0.2");
	}

	protected static string Says(string label)
	{
		return GameObject.Find(label).GetComponent<UILabel>().text;
	}

	protected static List<GameObject> Parts(string prefix)
	{
		List<GameObject> parts = new List<GameObject>();
		foreach (GameObject g in (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) {
			if (g.tag.StartsWith(prefix)) parts.Add(g);
		}
		return parts;
	}

	// Moves the whole snake up by dy: its parts and the cells they stand in.
	protected static void Lift(Vector2[] cells, int length, float dy)
	{
		foreach (GameObject part in Parts("SNAKE")) part.transform.position += new Vector3(0, dy, 0);
		for (int i = 0; i < length; i++) cells[i].y += dy;
	}

	protected static int Count(string text, string part)
	{
		return text.Split(part).Length - 1;
	}
}
