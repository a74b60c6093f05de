// Stand-in for NGUI, the asset-store UI package the game was built with, written for this project:
// only the two widgets that the scripts use, holding their value. Nothing is drawn; the player
// prints what they hold.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UISprite : MonoBehaviour {
	public string spriteName;
}
