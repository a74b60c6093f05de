/*
 * Checks the cover scene's title animation frame by frame, its menu buttons and its back key, and
 * the Settings scene's skin marker and check boxes. It reads object positions, textures, sprite
 * names, printed output and PlayerPrefs. Settings choices are stored only when Back is pressed, so
 * leaving any other way keeps the old ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoverTests : Play {

	[Fact]
	public void TitleAnimationWalksTurnsDropsApplesAndRocks()
	{
		Load("Cover");
		Transform snake = GameObject.Find("snake").transform, enemy = GameObject.Find("enemy").transform;
		Transform title = GameObject.Find("title2").transform;
		List<string> walkLeft = new List<string>(), enemyRight = new List<string>();
		bool rockedUp = false, rockedDown = false;
		GameObject apple = null;
		// On the first leg the snake walks left until x < -6, drawn at z -4 with the enemy 1.2
		// units to its right. Each texture change is recorded once, so the list is the walk cycle.
		while (snake.position.x >= -6) {
			Do("wait 0.0167");
			string tex = Texture(snake.gameObject);
			if (tex != null && (walkLeft.Count == 0 || walkLeft[walkLeft.Count - 1] != tex)) walkLeft.Add(tex);
			Assert.Equal(-4, snake.position.z);
			Assert.Equal(1.2f, enemy.position.x - snake.position.x, 3);
			rockedUp |= title.rotation.y > 0.1f;
			rockedDown |= title.rotation.y < -0.1f;
			// An apple tagged APPLE_R or APPLE_BL is looked for only after 2.1 s; its resting
			// height must fall between -0.21 and 0.11.
			if (apple == null && Time.time > 2.1f) apple = GameObject.FindGameObjectWithTag("APPLE_R") ?? GameObject.FindGameObjectWithTag("APPLE_BL");
		}
		Assert.Equal(new[] { "snake_2", "snake_3", "snake_2", "snake_1", "snake_2", "snake_3" }, walkLeft.GetRange(0, 6));
		Assert.True(rockedUp && rockedDown);
		Assert.True(apple.transform.position.y > -0.21f && apple.transform.position.y < 0.11f);

		// On the way back the snake is drawn at z -1, moves right on every frame using snake_1,
		// and the enemy shows at least nine texture changes.
		Do("wait 0.05");
		Assert.Equal(-1, snake.position.z);
		float x = snake.position.x;
		while (snake.position.x <= 3.5f) {
			Do("wait 0.0167");
			Assert.True(snake.position.x > x);
			x = snake.position.x;
			Assert.Equal("snake_1", Texture(snake.gameObject));
			string tex = Texture(enemy.gameObject);
			if (enemyRight.Count == 0 || enemyRight[enemyRight.Count - 1] != tex) enemyRight.Add(tex);
		}
		Assert.True(enemyRight.Count >= 9);
		Do("wait 0.05");
		Assert.Equal(-4, snake.position.z);
		// The apple lasts past 7.8 s and is gone 1.5 s later.
		Assert.True(apple != null && Time.time > 7.8f);
		Do("wait 1.5");
		Assert.True(apple == null);
	}
}

public class CoverMenuTests : Play {

	[Fact]
	public void MenuButtonsOpenScenesPanelsAndAds()
	{
		Load("Cover");
		// Loading Cover prints the ad service's init, show and cache calls in this order.
		Assert.Contains("Chartboost init\nChartboost showInterstitial\nChartboost cacheInterstitial\n", output.ToString());
		Do("PressHowToPlay");
		Assert.True(GameObject.Find("manualUI") != null && GameObject.Find("coverUI") == null);
		Do("PressBack");
		Assert.True(GameObject.Find("manualUI") == null && GameObject.Find("coverUI") != null);
		// The notice is up at 1.9 s and cleared by 2.05 s.
		Do("PressLeaderboard", "wait 1.9");
		Assert.Equal(new[] { "Under Construction" }, Engine.labels);
		Do("wait 0.15");
		Assert.Empty(Engine.labels);
		Do("PressMoreGames");
		Assert.EndsWith("Chartboost showMoreApps\n", output.ToString());

		// It is set to 1 first so that Basic's reset to 0 can be seen.
		Cover.gameMode = 1;
		Do("PressBasic");
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.Equal(0, Cover.gameMode);
		Load("Cover");
		Do("PressChallenge");
		Assert.Equal("Challenge", Application.loadedLevelName);
		Assert.Equal(1, Cover.gameMode);
		Load("Cover");
		Do("PressSettings");
		Assert.Equal("Settings", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyQuitsAndStoredMusicOffStopsTheMusic()
	{
		Load("Cover");
		Assert.True(Camera.main.audio.isPlaying);
		Do("key Escape");
		Assert.True(Engine.quit);
		Assert.EndsWith("quit\n", output.ToString());

		// A stored BG_Music of 1 means the music stays off.
		PlayerPrefs.SetInt("BG_Music", 1);
		Load("Cover");
		Assert.False(Camera.main.audio.isPlaying);
	}
}

public class SettingsTests : Play {

	static float Marker()
	{
		return GameObject.Find("marker").transform.position.x;
	}

	static string Box(string name)
	{
		return GameObject.Find(name).GetComponent<UISprite>().spriteName;
	}

	[Fact]
	public void ChoicesShowAndAreStoredByBack()
	{
		// Skin 2 puts the marker at -0.35 + 0.175 × 2 = 0, and a Sound_Effects value of 1 shows as
		// unchecked.
		PlayerPrefs.SetInt("Selected_Skin", 2);
		PlayerPrefs.SetInt("Sound_Effects", 1);
		Load("Settings");
		Assert.Equal(0, Marker(), 3);
		Assert.Equal("checked", Box("chk_bgMusic"));
		Assert.Equal("unchecked", Box("chk_soundEffects"));
		for (int skin = 0; skin < 5; skin++) {
			Do("PressHead" + skin);
			Assert.Equal(-0.35f + 0.175f * skin, Marker(), 3);
		}
		// Back saves head 3 and both flipped boxes, so reloading shows the marker at 0.175 and the
		// music box unchecked.
		Do("PressHead3", "PressBgMusic", "PressSoundEffects");
		Assert.Equal("unchecked", Box("chk_bgMusic"));
		Assert.Equal("checked", Box("chk_soundEffects"));
		Do("PressBack");
		Assert.Equal("Cover", Application.loadedLevelName);
		Assert.False(Camera.main.audio.isPlaying);

		Load("Settings");
		Assert.Equal(0.175f, Marker(), 3);
		Assert.Equal("unchecked", Box("chk_bgMusic"));
		Assert.Equal("checked", Box("chk_soundEffects"));
	}

	[Fact]
	public void LeavingWithoutBackKeepsTheOldChoices()
	{
		// The changes are dropped when the scene is left by loading another, so the defaults
		// return: skin 0 at -0.35 and both boxes checked.
		Load("Settings");
		Do("PressHead4", "PressBgMusic", "PressSoundEffects");
		Load("Cover");
		Assert.True(Camera.main.audio.isPlaying);
		Load("Settings");
		Assert.Equal(-0.35f, Marker(), 3);
		Assert.Equal("checked", Box("chk_bgMusic"));
		Assert.Equal("checked", Box("chk_soundEffects"));
	}
}
