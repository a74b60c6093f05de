/*
 * Drives the Challenge scene, entered through the cover's Challenge button, and checks it through
 * Challenge's statics and tagged scene objects. The helpers start a round, read an enemy's step
 * from its first two cells, and park the player's snake 100 units up so that nothing meets it.
 * They also wait frame by frame for an enemy to appear, and write the private score by reflection.
 * Enemy slots are 0-based in Challenge's arrays but 1-based in tags, so enemyPos[1, …] belongs to
 * ENEMY_2_HEAD.
 */
using UnityEngine;
using Xunit;

public class ChallengeTests : Play {

	static void StartChallenge()
	{
		Load("Cover");
		Do("PressChallenge");
	}

	static Vector2 Heading(int enemy)
	{
		// Cell 0 is the head and cell 1 the one behind it, so a downward mover gives (0, -0.25).
		return Heading(Challenge.enemyPos[enemy, 0], Challenge.enemyPos[enemy, 1]);
	}

	// Moves the snake far above the board, out of every enemy's and apple's way.
	static void Park()
	{
		Lift(Challenge.snakePos, Challenge.snakeLength, 100);
	}

	// Runs frames until the enemy with this number comes in, for at most the given seconds.
	static bool Spawned(int enemy, float seconds)
	{
		// The check comes before each wait, so an enemy already present returns true at once; 13
		// seconds allows 780 frames of 0.0167 s.
		for (int frame = 0; frame < seconds * 60; frame++) {
			if (Tagged("ENEMY_" + enemy + "_HEAD") != null) return true;
			Do("wait 0.0167");
		}
		return false;
	}

	static void SetScore(int score)
	{
		// score is a private instance field, so it is written by reflection on the Challenge
		// component of the object named Challenge; a round must have started so that object
		// exists.
		typeof(Challenge).GetField("score", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(GameObject.Find("Challenge").GetComponent<Challenge>(), score);
	}

	[Fact]
	public void RoundSetUpPutsTheFirstEnemyInItsContainerInAnotherSkin()
	{
		string[] skins = { "g", "r", "b", "br", "bl" };
		// Whatever skin the player picks, the first enemy's head must wear a different texture.
		for (int skin = 0; skin < 5; skin++) {
			PlayerPrefs.SetInt("Selected_Skin", skin);
			StartChallenge();
			Assert.Equal("head_" + skins[skin], Texture(Tagged("SNAKE_HEAD")));
			Assert.NotEqual("head_" + skins[skin], Texture(Tagged("ENEMY_1_HEAD")));
		}
		GameObject container = Tagged("Enemy1");
		Assert.NotNull(container.GetComponent<EnemyControllerC>());
		// Enemy 1's eight parts start in a row from x 0 leftward to -1.75 at y 3.9, each a child
		// of the Enemy1 container.
		for (int i = 0; i < 8; i++) {
			GameObject part = Tagged(i == 0 ? "ENEMY_1_HEAD" : i == 7 ? "ENEMY_1_TAIL" : "ENEMY_1_" + i);
			Assert.Equal(new Vector3(-0.25f * i, 3.9f, 0), part.transform.position);
			Assert.Same(container.transform, part.transform.parent);
		}
		Assert.True(GameObject.Find("startUI") != null);
		// Before Go only the mode name is on screen; the score label joins it once the round
		// starts.
		Assert.Equal(new[] { "Challenge" }, Engine.labels);
	}

	[Fact]
	public void GoStartsTheScoreTheApplesAndTheEnemyClock()
	{
		StartChallenge();
		Do("PressGo");
		float go = Time.time;
		Do("wait 1.55");
		Assert.Equal(1.2f, Challenge.snakeSpeed);
		Assert.Equal(new[] { "Challenge", "0" }, Engine.labels);
		// Passes when any one of the four apple kinds has been dropped by 1.55 s.
		Assert.Equal(1, (Tagged("APPLE_R") ?? Tagged("APPLE_BL") ?? Tagged("APPLE_LR") ?? Tagged("APPLE_B")) == null ? 0 : 1);
		Challenge.snakeSpeed = 1.44f;
		Park();
		Assert.True(Spawned(2, 13));
		// Enemy 2 enters 14 s after Go, within the 0.05 that one decimal of precision allows; its
		// row is 4.4 or -3.6 depending on which side of x 0.4 the tail lies.
		Assert.Equal(14, Time.time - go, 1);
		Vector3 head = Tagged("ENEMY_2_HEAD").transform.position;
		Assert.Equal(-3.5f, head.x, 2);
		Assert.Equal(Tagged("SNAKE_TAIL").transform.position.x < 0.4f ? 4.4f : -3.6f, head.y);
		Assert.Equal(1.128f, Challenge.enemySpeed[1], 4);
		float at = Time.time;
		Assert.True(Spawned(3, 16.1f));
		Assert.InRange(Time.time - at, 7.9f, 16.1f);
	}

	[Fact]
	public void QueuedApplesAndBitesAreHandledOnceEach()
	{
		StartChallenge();
		Do("PressGo", "wait 0.1");
		// A red apple gives 8 → 10 parts and 1.2 × 1.2 = 1.44; apple_bl takes it back to 8, and
		// apple_lr gives 1.44 × 0.9 = 1.296.
		Feed("apple_r", Challenge.snakePos[0]);
		Assert.Equal(10, Challenge.snakeLength);
		Assert.Equal(1.44f, Challenge.snakeSpeed, 4);
		Feed("apple_bl", Challenge.snakePos[0]);
		Assert.Equal(8, Challenge.snakeLength);
		Feed("apple_lr", Challenge.snakePos[0]);
		Assert.Equal(1.296f, Challenge.snakeSpeed, 4);
		Feed("apple_r", Challenge.enemyPos[0, 0]);
		Assert.Equal(10, Challenge.enemyLength[0]);
		Assert.Equal(1.44f, Challenge.enemySpeed[0], 4);
		// Three bites by the player and one by the enemy; an empty aState shows every queued event
		// was handled and removed.
		Assert.Equal(4, Count(output.ToString(), "sound biteApple"));
		Assert.Empty(Challenge.aState);
		Tagged("ENEMY_1_HEAD").transform.position = Tagged("SNAKE_TAIL").transform.position;
		Do("wait 0.0167");
		Assert.True(Challenge.isGameOver);
		Assert.EndsWith("sound loseGame\n", output.ToString());

		// With Sound_Effects at 1 the black apple still ends the round, but no sound line may
		// follow the last 'level' text in the output.
		PlayerPrefs.SetInt("Sound_Effects", 1);
		StartChallenge();
		Do("PressGo", "wait 0.1");
		Feed("apple_b", Challenge.snakePos[0]);
		Assert.True(Challenge.isGameOver);
		Assert.DoesNotContain("sound", output.ToString().Substring(output.ToString().LastIndexOf("level")));
	}

	[Fact]
	public void BitingAnEnemysTailScoresAndFreesItsSlot()
	{
		StartChallenge();
		Do("PressGo", "wait 1");
		Tagged("ENEMY_1_TAIL").transform.position = Head();
		Do("wait 0.0167");
		Assert.Matches("sound (victory|tada)\n$", output.ToString());
		Assert.Equal(new[] { "Challenge", "1" }, Engine.labels);
		// The container and the tail go at once; the other parts vanish over time, with the head
		// still there at 0.3 s and gone by 0.4 s.
		Assert.Null(Tagged("Enemy1"));
		Assert.Null(Tagged("ENEMY_1_TAIL"));
		Assert.NotNull(Tagged("ENEMY_1_6"));
		Do("wait 0.3");
		Assert.NotNull(Tagged("ENEMY_1_HEAD"));
		Do("wait 0.1");
		Assert.Null(Tagged("ENEMY_1_HEAD"));
		Park();
		// The freed slot is refilled within 13 s, before any second enemy enters.
		Assert.True(Spawned(1, 13));
		Assert.NotNull(Tagged("Enemy1").GetComponent<EnemyControllerC>());
		Assert.Null(Tagged("ENEMY_2_HEAD"));

		// Enemy 1 is bitten around the time enemy 2 enters; the freed slot reads length 0 while
		// slot 1 holds 8, and the freed slot is refilled later.
		StartChallenge();
		Do("PressGo");
		Park();
		Do("wait 13.8");
		Tagged("ENEMY_1_TAIL").transform.position = Head();
		Do("wait 0.5");
		Assert.Null(Tagged("ENEMY_1_HEAD"));
		Assert.NotNull(Tagged("Enemy2").GetComponent<EnemyControllerC>());
		Assert.Equal(new[] { 0, 8 }, new[] { Challenge.enemyLength[0], Challenge.enemyLength[1] });
		Assert.True(Spawned(1, 16.1f));
	}

	[Fact]
	public void EnemiesChaseANearTailRunWhenSlowAndTurnAtEdgesAndHits()
	{
		StartChallenge();
		Do("PressGo");
		Park();
		// That is about 15 s, during which the first enemy's head must stay inside x -3..3 and y
		// -3.85..4.65.
		for (int frame = 0; frame < 900; frame++) {
			Do("wait 0.0167");
			Assert.InRange(Challenge.enemyPos[0, 0].x, -3, 3);
			Assert.InRange(Challenge.enemyPos[0, 0].y, -3.85f, 4.65f);
		}
		Vector2 heading = Heading(1);
		Tagged("SNAKE_HEAD").transform.position = Tagged("ENEMY_2_HEAD").transform.position;
		Do("wait 0.4");
		// A dot product of 0 between the old and new steps means the enemy turned at a right angle
		// after the heads met.
		Assert.Equal(0, heading.x * Heading(1).x + heading.y * Heading(1).y);

		for (int slow = 0; slow < 2; slow++) {
			StartChallenge();
			// Lifting the snake 5 units puts it at y 2, below the enemy's row at 3.9. At speed 1.2
			// the enemy steps down within 0.42 s, but at 0.8 it makes no vertical step.
			Lift(Challenge.snakePos, Challenge.snakeLength, 5);
			Do("PressGo");
			Challenge.enemySpeed[0] = slow == 1 ? 0.8f : 1.2f;
			Do("wait 0.42");
			Assert.Equal(slow == 1 ? 0 : -0.25f, Heading(0).y);
		}
	}

	[Fact]
	public void TheRoundEndsWithAWagAndTheScoreBestAndLevel()
	{
		PlayerPrefs.SetInt("BestScore_C", 2);
		StartChallenge();
		Do("PressGo", "wait 0.1");
		// A score of 3 beats the stored best of 2.
		SetScore(3);
		Feed("apple_b", Challenge.snakePos[0]);
		Quaternion start = Tagged("SNAKE_HEAD").transform.rotation;
		// The head wags for the first 1.2 s before the result panel named shiled appears. By 1.4 s
		// the music is at 0.3 and the panel shows the score, the new best and level_0.
		Do("wait 1.2");
		Assert.NotEqual(start, Tagged("SNAKE_HEAD").transform.rotation);
		Assert.True(GameObject.Find("shiled") == null);
		Do("wait 0.2");
		Assert.Equal(0.3f, Camera.main.audio.volume);
		Assert.True(GameObject.Find("shiled") != null);
		Assert.Equal("3", Says("time"));
		Assert.Equal("3", Says("best"));
		Assert.Equal(3, PlayerPrefs.GetInt("BestScore_C"));
		Assert.Equal("level_0", GameObject.Find("levelIcon").GetComponent<UISprite>().spriteName);

		// One enemy tail is bitten, scoring 1, and then the enemy bites the player's tail, so the
		// result shows 1.
		StartChallenge();
		Do("PressGo");
		Park();
		Assert.True(Spawned(2, 14.1f));
		Tagged("ENEMY_2_TAIL").transform.position = Head();
		Do("wait 0.5");
		Tagged("ENEMY_1_HEAD").transform.position = Tagged("SNAKE_TAIL").transform.position;
		Do("wait 1.55");
		Assert.True(GameObject.Find("shiled") != null);
		Assert.Equal("1", Says("time"));
	}

	[Fact]
	public void AfterTheRoundReplayBackAndLeaderboard()
	{
		StartChallenge();
		for (int round = 1; round < 3; round++) {
			Do("PressGo");
			Park();
			Assert.True(Spawned(2, 14.1f));
			Feed("apple_b", Challenge.snakePos[0]);
			Do("wait 1.5", "PressReplay", "wait 0.3");
			// After each replay the start screen is back, with only the first enemy and the head
			// again at (0, -3).
			Assert.True(GameObject.Find("resultUI") == null && GameObject.Find("startUI") != null);
			Assert.Null(Tagged("ENEMY_2_HEAD"));
			Assert.NotNull(Tagged("Enemy1"));
			Assert.Equal(new Vector3(0, -3, 0), Head());
		}
		// Here an interstitial is shown on every replay, two in all.
		Assert.Equal(2, Count(output.ToString(), "Chartboost showInterstitial"));
		// The Under Construction notice is up at 1.95 s and gone by 2.05 s.
		Do("PressLeaderboard", "wait 1.95");
		Assert.Contains("Under Construction", Engine.labels);
		Do("wait 0.1");
		Assert.DoesNotContain("Under Construction", Engine.labels);
		MainGame.state = 6;
		Do("PressBack");
		Assert.Equal(0, MainGame.state);
		Assert.Equal("Cover", Application.loadedLevelName);
	}

	[Fact]
	public void EventCodesNameWhoAndWhat()
	{
		StartChallenge();
		Do("PressGo");
		Park();
		Assert.True(Spawned(2, 14.1f));
		// Queued codes apply on the next frame. Two 21s give the second enemy 8 + 2 + 2 = 12
		// parts, 23 makes its speed 1.2 × 1.2 × 1.2 × 0.9, and 1 lengthens the player to 10.
		Challenge.aState.AddRange(new[] { 21, 21, 23, 1 });
		Do("wait 0.0167");
		Assert.Equal(12, Challenge.enemyLength[1]);
		Assert.Equal(8, Challenge.enemyLength[0]);
		Assert.Equal(1.2f * 1.2f * 1.2f * 0.9f, Challenge.enemySpeed[1], 4);
		Assert.Equal(10, Challenge.snakeLength);
		Challenge.aState.AddRange(new[] { 22, 12, 5, 15 });
		Do("wait 0.0167");
		Assert.Equal(new[] { 8, 10 }, new[] { Challenge.enemyLength[0], Challenge.enemyLength[1] });
		// Code 26 removes the second enemy without ending the round; code 9 ends it.
		Challenge.aState.Add(26);
		Do("wait 0.0167");
		Assert.Null(Tagged("Enemy2"));
		Assert.NotNull(Tagged("Enemy1"));
		Assert.False(Challenge.isGameOver);
		Challenge.aState.Add(9);
		Do("wait 0.0167");
		Assert.True(Challenge.isGameOver);
	}

	[Fact]
	public void LevelIconsStepUpOverTheirThresholds()
	{
		// Each pair straddles a level boundary. (i + 1) / 2 in integer division gives 0 for 14, 1
		// for 15 and 34, 2 for 35 and 64, and so on up to 5 for 215.
		int[] scores = { 14, 15, 34, 35, 64, 65, 114, 115, 214, 215 };
		StartChallenge();
		for (int i = 0; i < scores.Length; i++) {
			Do("PressGo", "wait 0.1");
			SetScore(scores[i]);
			Feed("apple_b", Challenge.snakePos[0]);
			Do("wait 1.5");
			Assert.Equal("level_" + (i + 1) / 2, GameObject.Find("levelIcon").GetComponent<UISprite>().spriteName);
			Do("PressReplay", "wait 0.3");
		}
	}

	[Fact]
	public void NoMoreThanThreeEnemiesAndNoneBehindALongStartScreen()
	{
		StartChallenge();
		// Twenty seconds on the start screen must not count: enemy 2 is still absent 13.9 s after
		// Go and appears within the next 0.2 s.
		Do("wait 20", "PressGo", "wait 13.9");
		Assert.Null(Tagged("ENEMY_2_HEAD"));
		Park();
		Assert.True(Spawned(2, 0.2f));
		Assert.True(Spawned(3, 16.1f));
		Do("wait 33");
		for (int enemy = 1; enemy <= 3; enemy++) Assert.NotNull(Tagged("Enemy" + enemy));
		// After 33 more seconds there are exactly three enemy heads; the minus one removes the
		// player's SNAKE_HEAD.
		Assert.Equal(3, System.Array.FindAll((GameObject[])Object.FindObjectsOfType(typeof(GameObject)), g => g.tag.EndsWith("_HEAD")).Length - 1);
	}
}
