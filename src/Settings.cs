/*
 * Loads the skin index and the music and sound flags from PlayerPrefs, then shows them in the
 * scene: the marker's x position and two checkbox sprites. The Press handlers change a field and
 * refresh its view. PressBack writes all three values back and loads the Cover scene. A missing
 * key reads as 0, which shows the box as checked.
 */
using UnityEngine;

public class Settings : MonoBehaviour 
{
	private int selectedSkin;
	private int bgMusic;
	private int soundEffects;

	// Use this for initialization
	void Start () 
	{
		this.selectedSkin = PlayerPrefs.GetInt("Selected_Skin");
		this.bgMusic = PlayerPrefs.GetInt("BG_Music");
		this.soundEffects = PlayerPrefs.GetInt("Sound_Effects");

		SetSelectedSkin();
		SetBgMusic();
		SetSoundEffects();
	}

	void SetSelectedSkin()
	{
		GameObject marker;

		marker = GameObject.Find("marker");

		Vector3 newPos;

		newPos = marker.transform.position;

		// Each skin index moves the marker 0.175 units to the right. For example, skin 0 sits at
		// -0.35 and skin 4 at -0.35 + 0.7 = 0.35.
		newPos.x = -0.35f + this.selectedSkin * 0.175f;

		marker.transform.position = newPos;
	}

	void SetBgMusic()
	{
		UISprite checker;

		checker = GameObject.Find("chk_bgMusic").GetComponent<UISprite>();

		// A stored 0 shows the box checked and any other value unchecked.
		if (this.bgMusic == 0) checker.spriteName = "checked";
		else checker.spriteName = "unchecked";
	}

	void SetSoundEffects()
	{
		UISprite checker;

		checker = GameObject.Find("chk_soundEffects").GetComponent<UISprite>();

		if (this.soundEffects == 0) checker.spriteName = "checked";
		else checker.spriteName = "unchecked";
	}

	void PressBack()
	{
		PlayerPrefs.SetInt("Selected_Skin", this.selectedSkin);
		PlayerPrefs.SetInt("BG_Music", this.bgMusic);
		PlayerPrefs.SetInt("Sound_Effects", this.soundEffects);

		Application.LoadLevel("Cover");
	}

	void PressBgMusic()
	{
		// Toggles between 0 and 1; a value other than 0 becomes 0.
		if (this.bgMusic == 0) this.bgMusic = 1;
		else this.bgMusic = 0;

		SetBgMusic();
	}

	void PressSoundEffects()
	{
		if (this.soundEffects == 0) this.soundEffects = 1;
		else this.soundEffects = 0;

		SetSoundEffects();
	}

	void PressHead0()
	{
		this.selectedSkin = 0;
		SetSelectedSkin();
	}

	void PressHead1()
	{
		this.selectedSkin = 1;
		SetSelectedSkin();
	}

	void PressHead2()
	{
		this.selectedSkin = 2;
		SetSelectedSkin();
	}

	void PressHead3()
	{
		this.selectedSkin = 3;
		SetSelectedSkin();
	}

	void PressHead4()
	{
		this.selectedSkin = 4;
		SetSelectedSkin();
	}
}
