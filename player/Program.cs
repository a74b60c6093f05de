using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: what the Unity player does for the game. It loads the title screen, then reads typed
/// commands from standard input, one a line, each ending with a frame.
/// </summary>
public static class Program {

	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Engine.Load("Cover");
		Step();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			Command(line);
		}
	}

	/// <summary>
	/// PressX taps a button; key NAME presses a key for a frame and lets it up the next; swipe X1 Y1
	/// X2 Y2 touches and lets go a frame later; wait SECONDS runs frames; look prints the screen.
	/// </summary>
	public static void Command(string line)
	{
		string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		KeyCode key;
		if (words.Length == 0) return;
		if (words[0] == "look") {
			Look();
		} else if (words[0] == "wait" && words.Length == 2) {
			int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60);
			for (int i = 0; i < frames && !Engine.quit; i++) Step();
		} else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], out key)) {
			Engine.KeyDown(key);
			Step();
			Engine.KeyUp(key);
			Step();
		} else if (words[0] == "swipe" && words.Length == 5) {
			Engine.AddTouch(TouchPhase.Began, new Vector2(Number(words[1]), Number(words[2])));
			Step();
			Engine.AddTouch(TouchPhase.Ended, new Vector2(Number(words[3]), Number(words[4])));
			Step();
		} else if (words[0].StartsWith("Press")) {
			foreach (GameObject g in (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) {
				g.SendMessage(words[0]);
			}
			Step();
		} else {
			Console.WriteLine("unknown command: " + line);
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// A frame that loads a level is followed by the new level's first frame, so that what a command
	// set off shows at the next look.
	static void Step()
	{
		if (Engine.Frame() && !Engine.quit) Engine.Frame();
	}

	static void Look()
	{
		AudioSource music = Camera.main.audio;
		Console.WriteLine("level " + Application.loadedLevelName + ", time " + Time.time.ToString("F2")
			+ (music.isPlaying ? ", music playing at volume " + music.volume.ToString("F1") : ", music stopped"));
		foreach (string label in Engine.labels) {
			Console.WriteLine("label " + label);
		}
		foreach (GameObject g in (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) {
			UILabel text = g.GetComponent<UILabel>();
			UISprite sprite = g.GetComponent<UISprite>();
			Renderer drawn = g.GetComponent<Renderer>();
			if (text != null) Console.WriteLine(g.name + " says " + text.text);
			if (sprite != null) Console.WriteLine(g.name + " shows " + sprite.spriteName);
			if (drawn != null) {
				Vector3 p = g.transform.position;
				Console.WriteLine((g.tag == "Untagged" ? g.name : g.tag) + " at (" + p.x.ToString("F2") + ", " + p.y.ToString("F2")
					+ ", " + p.z.ToString("F2") + ") " + (drawn.material.mainTexture == null ? "-" : drawn.material.mainTexture.name));
			}
		}
	}
}
