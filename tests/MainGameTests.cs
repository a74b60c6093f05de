/*
 * Plays the basic mode, loaded directly, and checks MainGame's static cells, lengths, speeds and
 * round state together with tagged objects and printed sound lines. Rounds start with PressGo and
 * are driven by keys, swipes, apples placed in the cell ahead, or one tagged part moved onto
 * another to force a bite or a collision. Win makes the player bite the enemy's tail by moving
 * ENEMY_1_TAIL onto the head and running one frame. Cells are 0.25 units apart, so (0, 0.25) is
 * one step up.
 */
using UnityEngine;
using Xunit;

public class MainGameTests : Play {

	static Vector2 Heading(Vector2[] cells)
	{
		return Heading(cells[0], cells[1]);
	}

	static void Win()
	{
		Tagged("ENEMY_1_TAIL").transform.position = Head();
		Do("wait 0.0167");
	}

	[Fact]
	public void RoundSetUpTakesTheSkinAndLaysBothSnakesOut()
	{
		string[] skins = { "g", "r", "b", "br", "bl" };
		for (int skin = 0; skin < 5; skin++) {
			PlayerPrefs.SetInt("Selected_Skin", skin);
			Load("MainGame");
			Assert.Equal("head_" + skins[skin], Texture(Tagged("SNAKE_HEAD")));
			Assert.Equal("body_" + skins[skin], Texture(Tagged("SNAKE_TAIL")));
			// The enemy wears red unless the player picked red (index 1), in which case it wears
			// bl.
			Assert.Equal(skin == 1 ? "head_bl" : "head_r", Texture(Tagged("ENEMY_1_HEAD")));
			Assert.Equal(skin == 1 ? "body_bl" : "body_r", Texture(Tagged("ENEMY_1_3")));
		}
		for (int i = 0; i < 8; i++) {
			string snake = i == 0 ? "SNAKE_HEAD" : i == 7 ? "SNAKE_TAIL" : "SNAKE_" + i;
			string enemy = i == 0 ? "ENEMY_1_HEAD" : i == 7 ? "ENEMY_1_TAIL" : "ENEMY_1_" + i;
			// The snake runs rightward from x 0 and the enemy leftward from x 0, 0.25 apart.
			Assert.Equal(new Vector3(0.25f * i, -3, 0), Tagged(snake).transform.position);
			Assert.Equal(new Vector3(-0.25f * i, 3.9f, 0), Tagged(enemy).transform.position);
		}
		Assert.Equal(8, Parts("SNAKE").Count);
		Assert.Equal(8, Parts("ENEMY").Count);
		Assert.True(GameObject.Find("startUI") != null);
		Assert.Equal(new[] { "Basic" }, Engine.labels);
	}

	[Fact]
	public void GoStartsTheClockTheSpeedsAndTheApples()
	{
		Load("MainGame");
		Do("PressGo");
		Assert.True(GameObject.Find("startUI") == null);
		Assert.Equal(1.2f, MainGame.snakeSpeed);
		Assert.Equal(1.2f, MainGame.enemySpeed);
		Do("wait 1.5");
		// The clock label shows three decimals.
		Assert.Equal(new[] { "Basic", "1.500" }, Engine.labels);
		// One apple is down by 1.5 s and three by 3.5 s, and the first is gone by 36.5 s.
		Assert.Single(Parts("APPLE"));
		GameObject first = Parts("APPLE")[0];
		Do("wait 2");
		Assert.Equal(3, Parts("APPLE").Count);
		Do("wait 33");
		Assert.True(first == null);
	}

	[Fact]
	public void KeysSwipesAndHitsTurnTheSnake()
	{
		Load("MainGame");
		Do("PressGo", "key UpArrow", "wait 0.25");
		Assert.Equal(new Vector2(0, 0.25f), Heading(MainGame.snakePos));
		// The first swipe moves 140 px across and 20 down, so it turns left; the next moves 300 px
		// down, so it turns down.
		Do("swipe 240 400 100 380", "wait 0.25");
		Assert.Equal(new Vector2(-0.25f, 0), Heading(MainGame.snakePos));
		Do("swipe 240 400 230 100", "wait 0.25");
		Assert.Equal(new Vector2(0, -0.25f), Heading(MainGame.snakePos));

		// Running the head into its own fifth part, or into the enemy's head, turns it onto the
		// other axis.
		Tagged("SNAKE_5").transform.position = Head();
		Do("wait 0.25");
		Assert.Equal(0, Heading(MainGame.snakePos).y);
		Load("MainGame");
		Do("PressGo", "wait 0.1");
		Tagged("ENEMY_1_HEAD").transform.position = Head();
		Do("wait 0.25");
		Assert.Equal(0, Heading(MainGame.snakePos).x);
	}

	[Fact]
	public void EveryPartFollowsIntoTheCellAheadAtTheSnakesSpeed()
	{
		Load("MainGame");
		Do("PressGo", "wait 0.2");
		Vector2[] before = (Vector2[])MainGame.snakePos.Clone();
		// At 1.2 units/s a 0.25 cell takes about 0.21 s, so the head is one cell on and each part
		// holds the cell its leader held.
		Do("wait 0.2167");
		Assert.Equal(before[0].x - 0.25f, MainGame.snakePos[0].x, 3);
		for (int i = 1; i < 8; i++) Assert.Equal(before[i - 1], MainGame.snakePos[i]);
		// At 2.4 units/s one 0.0167 s frame moves the head 2.4 × 0.0167 ≈ 0.04.
		MainGame.snakeSpeed = 2.4f;
		Do("wait 0.1");
		Vector3 from = Head();
		Do("wait 0.0167");
		Assert.Equal(0.04f, from.x - Head().x, 3);
	}

	[Fact]
	public void ApplesMakeTheSnakeLongerShorterSlowerOrEndTheRound()
	{
		Load("MainGame");
		Do("PressGo");
		// The red apple adds two parts, 8 → 10, and gives 1.2 × 1.2 = 1.44; bl brings it back to
		// 8, and lr gives 1.44 × 0.9 = 1.296.
		Feed("apple_r", MainGame.snakePos[0]);
		Assert.Equal(10, MainGame.snakeLength);
		Assert.Equal(10, Parts("SNAKE").Count);
		Assert.Equal(1.44f, MainGame.snakeSpeed, 4);
		Feed("apple_bl", MainGame.snakePos[0]);
		Assert.Equal(8, MainGame.snakeLength);
		Feed("apple_lr", MainGame.snakePos[0]);
		Assert.Equal(1.296f, MainGame.snakeSpeed, 4);
		Assert.Equal(3, Count(output.ToString(), "sound biteApple"));
		Assert.Empty(Parts("APPLE"));
		// The black apple ends the round, printing biteBlack and then loseGame.
		Feed("apple_b", MainGame.snakePos[0]);
		Assert.True(MainGame.isGameOver);
		Assert.EndsWith("sound biteBlack\nsound loseGame\n", output.ToString());
	}

	[Fact]
	public void TheEnemyEatsTheSameApplesAndTurnsAwayFromBlack()
	{
		PlayerPrefs.SetInt("Sound_Effects", 1);
		Load("MainGame");
		Do("PressGo");
		Feed("apple_r", MainGame.enemyPos[0]);
		Assert.Equal(10, MainGame.enemyLength);
		Assert.Equal(1.44f, MainGame.enemySpeed, 4);
		Feed("apple_bl", MainGame.enemyPos[0]);
		Assert.Equal(8, MainGame.enemyLength);
		Feed("apple_lr", MainGame.enemyPos[0]);
		Assert.Equal(1.296f, MainGame.enemySpeed, 4);
		Vector2 heading = Heading(MainGame.enemyPos);
		// With a black apple in its next cell the enemy turns at a right angle and leaves it
		// uneaten. With Sound_Effects at 1, nothing containing 'sound' is printed.
		GameObject black = Place("apple_b", MainGame.enemyPos[0]);
		Do("wait 0.4");
		Assert.Equal(0, heading.x * Heading(MainGame.enemyPos).x + heading.y * Heading(MainGame.enemyPos).y);
		Assert.True(black != null && !MainGame.isGameOver);
		Assert.DoesNotContain("sound", output.ToString());
	}

	[Fact]
	public void TheEnemyChasesANearTailTurnsAtTheEdgeAndKeepsUp()
	{
		Load("MainGame");
		// Lifting the snake 4.4 units puts it at y 1.4, below the enemy, which steps down within
		// 0.4 s.
		Lift(MainGame.snakePos, MainGame.snakeLength, 4.4f);
		Do("PressGo", "wait 0.4");
		Assert.Equal(new Vector2(0, -0.25f), Heading(MainGame.enemyPos));

		Load("MainGame");
		// Without the lift, the enemy runs right and turns down at the edge x 3; a speed set to
		// 0.3 is raised to 1.08 within a frame.
		Do("PressGo", "wait 0.5");
		Assert.Equal(new Vector2(0.25f, 0), Heading(MainGame.enemyPos));
		Do("wait 2.6");
		Assert.Equal(new Vector2(0, -0.25f), Heading(MainGame.enemyPos));
		Assert.Equal(3, MainGame.enemyPos[0].x, 3);
		MainGame.enemySpeed = 0.3f;
		Do("wait 0.0167");
		Assert.Equal(1.08f, MainGame.enemySpeed, 4);
	}

	[Fact]
	public void BitingTheEnemysTailWinsAndShowsTheTime()
	{
		Load("MainGame");
		Do("PressGo", "wait 2");
		Win();
		Assert.True(MainGame.isGameOver);
		Assert.EndsWith("sound victory\n", output.ToString());
		Quaternion start = Tagged("SNAKE_HEAD").transform.rotation;
		Do("wait 1.4");
		Assert.NotEqual(start, Tagged("SNAKE_HEAD").transform.rotation);
		// The head sits at z -0.01 while it wags.
		Assert.Equal(-0.01f, Head().z);
		Assert.True(GameObject.Find("resultUI") == null);
		Do("wait 0.1");
		Assert.Equal(0.3f, Camera.main.audio.volume);
		Assert.True(GameObject.Find("shiled") != null);
		// The 2 s wait plus Win's one 0.0167 s frame gives 2.0167, shown as 2.017 and stored as
		// the first best.
		Assert.Equal("2.017", Says("time"));
		Assert.Equal("2.017", Says("best"));
		Assert.Equal(2.017f, PlayerPrefs.GetFloat("BestTime"), 3);
	}

	[Fact]
	public void TheEnemyBitingTheSnakesTailLoses()
	{
		Load("MainGame");
		Do("PressGo", "wait 1");
		Tagged("ENEMY_1_HEAD").transform.position = Tagged("SNAKE_TAIL").transform.position;
		Do("wait 0.0167");
		Assert.True(MainGame.isGameOver);
		Assert.EndsWith("sound loseGame\n", output.ToString());
		Quaternion start = Tagged("ENEMY_1_HEAD").transform.rotation;
		Do("wait 1.5");
		Assert.NotEqual(start, Tagged("ENEMY_1_HEAD").transform.rotation);
		// A lost round has no time, so both labels read N/A.
		Assert.Equal("N/A", Says("time"));
		Assert.Equal("N/A", Says("best"));
	}

	[Fact]
	public void AfterTheRoundReplayBackAndLeaderboard()
	{
		Load("MainGame");
		for (int round = 1; round < 3; round++) {
			Do("PressGo");
			Feed("apple_b", MainGame.snakePos[0]);
			Do("wait 1.5", "PressReplay", "wait 0.3");
			Assert.True(GameObject.Find("resultUI") == null && GameObject.Find("shiled") == null);
			Assert.True(GameObject.Find("startUI") != null && !MainGame.isGameOver);
			Assert.Equal(new Vector3(0, -3, 0), Head());
			// Each replay restores 8 + 8 parts and no apples; only one interstitial is shown
			// across the two replays.
			Assert.Equal(16, Parts("SNAKE").Count + Parts("ENEMY").Count);
			Assert.Empty(Parts("APPLE"));
		}
		Assert.Equal(1, Count(output.ToString(), "Chartboost showInterstitial"));
		Do("PressLeaderboard", "wait 1.95");
		Assert.Contains("Under Construction", Engine.labels);
		Do("wait 0.1");
		Assert.DoesNotContain("Under Construction", Engine.labels);
		// Back here also empties Challenge's event queue.
		Challenge.aState.Add(16);
		Do("PressBack");
		Assert.Empty(Challenge.aState);
		Assert.Equal("Cover", Application.loadedLevelName);
	}

	[Fact]
	public void TurnsBackOntoTheBodyAreRefusedAndEdgesTurnInward()
	{
		Load("MainGame");
		// Reversing with RightArrow or a rightward swipe is refused, and the 20 px swipe does not
		// turn it, so the snake keeps going left.
		Do("PressGo", "key RightArrow", "swipe 100 400 300 400", "wait 0.15", "swipe 240 400 240 420", "wait 0.25");
		Assert.Equal(new Vector2(-0.25f, 0), Heading(MainGame.snakePos));
		// Down straight after Up is refused as a reversal.
		Do("key UpArrow", "wait 0.25", "key DownArrow", "wait 0.25");
		Assert.Equal(new Vector2(0, 0.25f), Heading(MainGame.snakePos));

		Load("MainGame");
		// Of two keys given in one frame, only Up takes effect.
		Do("PressGo", "key UpArrow", "key RightArrow", "wait 0.25");
		Assert.Equal(new Vector2(0, 0.25f), Heading(MainGame.snakePos));

		Load("MainGame");
		// Heading left from x 0, the head reaches the edge at x -3 (12 cells) and turns up.
		Do("PressGo", "wait 3.2");
		Assert.Equal(-3, MainGame.snakePos[0].x, 3);
		Assert.Equal(new Vector2(0, 0.25f), Heading(MainGame.snakePos));
	}

	[Fact]
	public void LengthStaysInEightToThirtySixAndSpeedsStopAtTheirCaps()
	{
		Load("MainGame");
		Do("PressGo");
		// Length never drops below 8, and apple_lr leaves a speed of 0.5 unchanged. Fifteen reds
		// would give 8 + 30 = 38 parts but stop at 36, and the speed stops at 5.16.
		Feed("apple_bl", MainGame.snakePos[0]);
		Assert.Equal(8, MainGame.snakeLength);
		MainGame.snakeSpeed = 0.5f;
		Feed("apple_lr", MainGame.snakePos[0]);
		Assert.Equal(0.5f, MainGame.snakeSpeed);
		MainGame.snakeSpeed = 1.2f;
		for (int apple = 0; apple < 15; apple++) Feed("apple_r", MainGame.snakePos[0]);
		Assert.Equal(36, MainGame.snakeLength);
		Assert.Equal(36, Parts("SNAKE").Count);
		Assert.Equal(5.16f, MainGame.snakeSpeed, 2);
	}

	[Fact]
	public void BestTimeIsKeptUnlessBeaten()
	{
		// A stored best of 1.5 is kept when the round takes 2.017. The replayed 1 s round ends at
		// 1.017 and replaces it.
		PlayerPrefs.SetFloat("BestTime", 1.5f);
		Load("MainGame");
		Do("PressGo", "wait 2");
		Win();
		Do("wait 1.5");
		Assert.Equal("1.500", Says("best"));
		Assert.Equal(1.5f, PlayerPrefs.GetFloat("BestTime"));
		Do("PressReplay", "wait 0.3", "PressGo", "wait 1");
		Win();
		Do("wait 1.5");
		Assert.Equal("1.017", Says("time"));
		Assert.Equal("1.017", Says("best"));
		Assert.Equal(1.017f, PlayerPrefs.GetFloat("BestTime"), 3);
	}
}
