// Stand-in for Unity's engine (UnityEngine), written for this project: Unity can't be had here, so
// this plain replacement holds only the members that the game's scripts call. The immediate-mode
// GUI: one shared label style, and each label's text recorded for the player to print.
namespace UnityEngine {
	public enum TextAnchor {
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
	}

	public enum FontStyle {
		Normal,
		Italic,
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public TextAnchor alignment;
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin {
		readonly GUIStyle label = new GUIStyle();

		public GUIStyle GetStyle(string styleName) {
			return label;
		}
	}

	public static class GUI {
		public static readonly GUISkin skin = new GUISkin();

		public static void Label(Rect position, string text, GUIStyle style) {
			Engine.labels.Add(text);
		}
	}
}
