/*
 * Runs the title screen. Each frame it walks a snake and an enemy sprite back and forth, flipping
 * their textures and depth at each turn. It also drops an apple every two seconds and swings
 * title2 left and right. Awake loads the textures and the timers that Update compares with
 * Time.time, and Start shows an interstitial ad. The Press handlers set the static gameMode before
 * loading a scene, swap the cover and manual panels, or raise a flag that OnGUI shows as a
 * two-second notice.
 */
using UnityEngine;
using System.Collections;

public class Cover : MonoBehaviour {
	
	/// <summary>
	/// Static, so it keeps its value across LoadLevel: PressBasic sets 0 and PressChallenge sets 1.
	/// </summary>
	public static int gameMode;
	
	public GameObject coverUI;
	public GameObject manualUI;
	public Transform snake;
	public Transform enemy;
	bool isGoingRight = false;
	bool isLookingBack = false;
	bool isRotatingUp = false;
	/// <summary>
	/// These hold the Time.time of the last apple drop, snake frame change and enemy pose flip.
	/// </summary>
	float appleTimer;
	float sTimer;
	float eTimer;
	/// <summary>
	/// Slots 1 and 3 load the same texture, so the walk cycle plays frames 1, 2, 3, 2.
	/// </summary>
	Texture2D[] snakeTex = new Texture2D[4];
	Texture2D enemyTex1;
	Texture2D enemyTex2;
	/// <summary>
	/// This counts degrees turned since title2 last reversed. Starting at 30 makes the first swing
	/// 30 degrees and later swings 60.
	/// </summary>
	float rotateSum;
	Transform title2;
	int sCnt;
	bool isLeaderboardPressed = false;
	
	void Awake()
	{
		// A missing key reads as 0, so the music keeps playing unless 1 was saved.
		if(PlayerPrefs.GetInt("BG_Music") == 1)
			Camera.main.audio.Stop();
		
		enemyTex1 = Resources.Load("Textures/enemy_1") as Texture2D;
		enemyTex2 = Resources.Load("Textures/enemy_2") as Texture2D;
		snakeTex[0] = Resources.Load("Textures/snake_1") as Texture2D;
		snakeTex[1] = Resources.Load("Textures/snake_2") as Texture2D;
		snakeTex[2] = Resources.Load("Textures/snake_3") as Texture2D;
		snakeTex[3] = Resources.Load("Textures/snake_2") as Texture2D;

		appleTimer = Time.time;
		sTimer = Time.time;
		eTimer = Time.time;
		rotateSum = 30;

		// Find returns null when no object named title2 exists, and reading transform from it then
		// throws.
		title2 = GameObject.Find("title2").transform;
	}
	
	void Start ()
	{
		Chartboost.CBBinding.init();
		
		Chartboost.CBBinding.showInterstitial(null);
		Chartboost.CBBinding.cacheInterstitial(null);
	}
	
	void Update ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyUp(KeyCode.Escape)) {
				// The back key goes to the ad library first, and the app quits only if that call
				// returns false.
				if (Chartboost.CBBinding.onBackPressed()) return;
				Application.Quit();
			}
		}
		
		// Past either x limit the pair turns, moving to z -1 when heading right and z -4 when
		// heading left. Both are set together so the enemy stays at the snake's depth.
		if (snake.position.x > 3.5f || snake.position.x < -6) {
			isGoingRight = !isGoingRight;
			if (isGoingRight) {
				Vector3 pos = snake.position;
				pos.z = -1;
				snake.position = pos;
				Vector3 pos2 = enemy.position;
				pos2.z = -1;
				enemy.position = pos2;
			} else {
				Vector3 pos = snake.position;
				pos.z = -4;
				snake.position = pos;
				Vector3 pos2 = enemy.position;
				pos2.z = -4;
				enemy.position = pos2;
			}
		}
		if (isGoingRight) {
			// A texture scale of -1 on x mirrors both sprites so they face right.
			snake.renderer.material.mainTextureScale = new Vector2(-1, 1);
			snake.Translate(Vector3.right * 2 * Time.deltaTime);
			enemy.renderer.material.mainTextureScale = new Vector2(-1, 1);
			enemy.Translate(Vector3.right * 2 * Time.deltaTime);
			if (isLookingBack) {
				enemy.renderer.material.mainTexture = enemyTex1;
			} else {
				enemy.renderer.material.mainTexture = enemyTex2;
			}
			snake.renderer.material.mainTexture = snakeTex[0];
		} else {
			snake.renderer.material.mainTextureScale = new Vector2(1, 1);
			snake.Translate(Vector3.left * 2 * Time.deltaTime);
			enemy.renderer.material.mainTextureScale = new Vector2(1, 1);
			enemy.Translate(Vector3.left * 2 * Time.deltaTime);
			// Heading left, the snake changes frame every 0.2 s; sCnt runs 1, 2, 3, 0 and wraps
			// after 3.
			if ((Time.time - sTimer) > 0.2f) {
				sCnt++;
				if (sCnt > 3) sCnt = 0;
				snake.renderer.material.mainTexture = snakeTex[sCnt];
				sTimer = Time.time;
			}
			enemy.renderer.material.mainTexture = enemyTex1;
		}

		if ((Time.time - appleTimer) > 2) {
			StartCoroutine(DropApples());
			appleTimer = Time.time;
		}
		if ((Time.time - eTimer) > 0.5f) {
			isLookingBack = !isLookingBack;
			eTimer = Time.time;
		}

		// At 36 degrees per second a 60-degree swing lasts about 1.67 s before reversing.
		if (rotateSum > 60) {
			isRotatingUp = !isRotatingUp;
			rotateSum = 0;
		}
		if (isRotatingUp) {
			title2.transform.Rotate (Vector3.up * 36 * Time.deltaTime, Space.World);
		} else {
			title2.transform.Rotate (Vector3.down * 36 * Time.deltaTime, Space.World);
		}
		rotateSum+=36 * Time.deltaTime;
	}

	void OnGUI()
	{
		if(isLeaderboardPressed) {
			GUIStyle labelStyle = GUI.skin.GetStyle("Label");
			labelStyle.alignment = TextAnchor.MiddleCenter;
			// Integer division makes the font size step with width: 480 gives 22, 640 gives 44,
			// and under 320 it is 0.
			labelStyle.fontSize = 22 * (Screen.width / 320);
			labelStyle.fontStyle = FontStyle.Normal;
			labelStyle.normal.textColor = Color.yellow;
			GUI.Label(new Rect(Screen.width * 0.5f - Screen.width * 0.3f, Screen.height * 0.6f, Screen.width * 0.6f, Screen.height * 0.2f), "Under Construction", labelStyle);
		}		
	}

	IEnumerator DropApples() {
		// The int overload excludes 7, so type is 0 to 6: values 0 to 3 give apple_r (4 in 7), and
		// 4, 5 and 6 each give one other prefab.
		int type = Random.Range(0, 7);
		GameObject apple;
		if (type == 6) {
			apple = Instantiate(Resources.Load("Prefabs/apple_b")) as GameObject;
		} else if (type == 5) {
			apple = Instantiate(Resources.Load("Prefabs/apple_bl")) as GameObject;
		} else if (type == 4) {
			apple = Instantiate(Resources.Load("Prefabs/apple_lr")) as GameObject;
		} else {
			apple = Instantiate(Resources.Load("Prefabs/apple_r")) as GameObject;
		}
		apple.transform.position = new Vector3(Random.Range(-1.2f, 1.2f), 6f, Random.Range(-4, -7));
		// The drop distance runs from 5.9 to 6.2. Speed starts at 1 and grows 6% per frame, so at
		// 60 fps it doubles in about 12 frames.
		float landingY = Random.Range(-0.2f, 0.1f);
		float distance = 6 - landingY;
		float sum = 0;
		float jSpeed = 1;
		while (true) {
			if (sum >= distance) break;
			apple.transform.Translate(Vector3.down * jSpeed * Time.deltaTime, Space.World);
			sum += jSpeed * Time.deltaTime;
			jSpeed *= 1.06f;
			yield return 0;
		}
		yield return new WaitForSeconds(6f);
		Destroy (apple);
	}
	
	void PressBasic()
	{
		gameMode = 0;
		Application.LoadLevel("MainGame");
	}

	void PressChallenge()
	{
		gameMode = 1;
		Application.LoadLevel("Challenge");
	}

	void PressSettings()
	{
		Application.LoadLevel("Settings");
	}
	
	void PressHowToPlay()
	{
		coverUI.SetActive(false);
		manualUI.SetActive(true);
	}

	void PressLeaderboard()
	{
		StartCoroutine(ShowLeaderboard());
	}

	/// <summary>
	/// A second press within two seconds starts another coroutine, and whichever finishes first
	/// clears the flag.
	/// </summary>
	IEnumerator ShowLeaderboard() {
		isLeaderboardPressed = true;
		yield return new WaitForSeconds(2f);
		isLeaderboardPressed = false;
	}

	void PressMoreGames()
	{
		Chartboost.CBBinding.showMoreApps();
	}

	void PressBack()
	{
		manualUI.SetActive(false);
		coverUI.SetActive(true);
	}
}
