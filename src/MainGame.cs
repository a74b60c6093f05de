/*
 * Runs one round of the snake game: a player snake and an enemy snake of eight segments each, food
 * spawned once per second, and a result screen. Other scripts report events by writing a numeric
 * code into the static state field. Update copies that code, clears it and acts on it by growing,
 * shrinking or slowing a snake or by starting GameOver. The static position, direction and length
 * fields are shared with the movement scripts. A round runs Start or ClearScreen, then GameBegin,
 * then PressGo, then GameOver; PressReplay starts the cycle again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Chartboost;

public class MainGame : MonoBehaviour {
	/// <summary>
	/// One-shot event code that Update acts on and then resets to 0. Codes 1 to 4 concern the
	/// player snake; 11 to 13 are the same events for the enemy; 6 and 9 end the round.
	/// </summary>
	public static int state = 0;
	public static int snakeLength = 0;
	public static int enemyLength = 0;
	public static bool isGameBegun = false;
	public static bool isGameOver = false;
	public static bool isNewPartAdding = false;
	public static float snakeSpeed = 0;
	public static float enemySpeed = 0;
	public static float gameTimer;
	public static float enemyTimer;
	/// <summary>
	/// Index 0 is the head and index length-1 the tail. The 36 slots cap the length, and
	/// MakeSnakeLonger refuses to grow past it.
	/// </summary>
	public static Vector2[] snakePos = new Vector2[36];
	public static Vector2[] enemyPos = new Vector2[36];
	public static int[] snakeDir = new int[36];
	public static int[] enemyDir = new int[36];
	
	public GameObject snakeObj;
	public GameObject enemyObj;
	
	public GameObject resultUI;
	public GameObject startUI;
	public GameObject shiled;

	public AudioClip biteApple;
	public AudioClip biteBlack;
	public AudioClip victory;
	public AudioClip loseGame;
	
	private bool isSnakeSlow;
	private bool isGameOverShowing;
	/// <summary>
	/// 999 means no recorded time. A missing PlayerPrefs key reads as 0, and Start maps that to 999
	/// so any first winning time beats it.
	/// </summary>
	private float bestTime = 99.0f;
	private float aTimer;
	private float crSnakeTimer;
	private float sSpeed;
	private float eSpeed;
	private float screenW;
	private float screenH;
	private int gameCnt;
	private int soundEffects;
	private Texture2D tex_head_s;
	private Texture2D tex_body_s;
	private Texture2D tex_head_e;
	private Texture2D tex_body_e;
	private Transform snakeHead;
	private Transform enemyHead;
	private bool isLeaderboardPressed;
	private string leaderboard_ID = "LEADERBOARD_ID";

	void Awake() {
		// A BG_Music value of 1 turns music off; elsewhere a Sound_Effects value of 0 means
		// effects play.
		if(PlayerPrefs.GetInt("BG_Music") == 1) {
			Camera.main.audio.Stop();
		} else { 
			Camera.main.audio.volume = 0.6f;	
		}

		screenW = Screen.width; 
		screenH = Screen.height;	
	}

	// Use this for initialization
	void Start () {
		soundEffects = PlayerPrefs.GetInt("Sound_Effects");
		bestTime = PlayerPrefs.GetFloat("BestTime");
		
		// Only skins 0 to 4 load player textures; any other value leaves them null. The enemy uses
		// the black textures when the player is red (skin 1) and red otherwise, so the two snakes
		// never share the red look.
		int skin = PlayerPrefs.GetInt("Selected_Skin");
		if(skin == 0) {
			tex_head_s = Resources.Load("Images/head_g") as Texture2D;
			tex_body_s = Resources.Load("Textures/Bodies/body_g") as Texture2D;
		} else if(skin == 1) {
			tex_head_s = Resources.Load("Images/head_r") as Texture2D;
			tex_body_s = Resources.Load("Textures/Bodies/body_r") as Texture2D;
		} else if(skin == 2) {
			tex_head_s = Resources.Load("Images/head_b") as Texture2D;
			tex_body_s = Resources.Load("Textures/Bodies/body_b") as Texture2D;
		} else if(skin == 3) {
			tex_head_s = Resources.Load("Images/head_br") as Texture2D;
			tex_body_s = Resources.Load("Textures/Bodies/body_br") as Texture2D;
		} else if(skin == 4) {
			tex_head_s = Resources.Load("Images/head_bl") as Texture2D;
			tex_body_s = Resources.Load("Textures/Bodies/body_bl") as Texture2D;
		} 

		if(skin == 1) {
			tex_head_e = Resources.Load("Images/head_bl") as Texture2D;
			tex_body_e = Resources.Load("Textures/Bodies/body_bl") as Texture2D;
		} else {
			tex_head_e = Resources.Load("Images/head_r") as Texture2D;
			tex_body_e = Resources.Load("Textures/Bodies/body_r") as Texture2D;
		}

		if(bestTime <= 0) {
			bestTime = 999;
		}

		crSnakeTimer = Time.time;
		GameBegin();
	}
	
	// Update is called once per frame
	void Update () {
		// Spawns one food item per second while a round runs. The timer is reset even after game
		// over, so spawning does not start with a burst.
		if(isGameBegun && (Time.time - aTimer) > 1) {
			if(!isGameOver) {
				CreateFood(0);
			}
			aTimer = Time.time;
		}
		
		if(state != 0) {
			// The code is cleared before it is handled so each event is acted on only once.
			int tmpState = state;
			state = 0;
			if(tmpState == 6) { //snake is wins
				if(!isGameOverShowing) {
					StartCoroutine(GameOver(6));
				}
			} else if(tmpState == 9) {
				if(!isGameOverShowing) {
					StartCoroutine(GameOver(1));
				}
			} else if(tmpState == 1) { //snake met red fruit
				if(soundEffects == 0)
					audio.PlayOneShot(biteApple);

				// Both snakes are stopped while segments are appended. MakeSnakeLonger restores
				// the saved speeds on both of its exits.
				sSpeed = snakeSpeed;
				eSpeed = enemySpeed;
				snakeSpeed = 0;
				enemySpeed = 0;
				MakeSnakeLonger();
			} else if(tmpState == 2) { //snake met black fruit and made it shorter
				if(soundEffects == 0)
					audio.PlayOneShot(biteApple);

				MakeSnakeShorter();
			} else if(tmpState == 4) { //snake is died completely
				if(soundEffects == 0)
					audio.PlayOneShot(biteBlack);

				if(!isGameOverShowing) {
					StartCoroutine(GameOver(2));
				}
			} else if(tmpState == 3) { //snake made slower
				if(soundEffects == 0)
					audio.PlayOneShot(biteApple);

				// Each slow apple cuts speed by 10% while speed is above 0.5, for example 1.2 to
				// 1.08, so speed never drops much below 0.45.
				if(snakeSpeed > 0.5f)
					snakeSpeed *= 0.9f;
			} else if(tmpState == 11) { //enemy met red fruit
				if(soundEffects == 0)
					audio.PlayOneShot(biteApple);

				sSpeed = snakeSpeed;
				eSpeed = enemySpeed;
				snakeSpeed = 0;
				enemySpeed = 0;
				MakeEnemyLonger();
			} else if(tmpState == 12) { //enemy met black fruit and made it shorter
				if(soundEffects == 0)
					audio.PlayOneShot(biteApple);

				MakeEnemyShorter();
			} else if(tmpState == 13) { //enemy made slower
				if(soundEffects == 0)
					audio.PlayOneShot(biteApple);

				if(enemySpeed > 0.5f)
					enemySpeed *= 0.9f;
			}
		}
	}
	
	void OnGUI() {
		GUIStyle lbl = GUI.skin.GetStyle("Label");
		lbl.alignment = TextAnchor.MiddleRight;
		// Integer truncation scales the font in whole steps: a 480-pixel width gives factor 1 (24
		// points) and 960 gives 3 (72 points).
		lbl.fontSize = 24*(int)(screenW / 320.0f);
		lbl.fontStyle = FontStyle.Italic;
		lbl.normal.textColor = Color.yellow;
		GUI.Label(new Rect(screenW-screenW*0.4f,2,screenW*0.35f,screenH*0.1f), "Basic", lbl);
		
		if(isGameBegun && !isGameOver) {
			lbl.alignment = TextAnchor.MiddleLeft;
			lbl.fontSize = 28*(int)(screenW / 320.0f);
			lbl.fontStyle = FontStyle.Normal;
			lbl.normal.textColor = Color.white;
			GUI.Label(new Rect(6, 2,screenW*0.35f,screenH*0.1f), (Time.time - gameTimer).ToString("F3"), lbl);
		}

		if(isLeaderboardPressed) {
			GUIStyle lbl2 = GUI.skin.GetStyle("Label");
			lbl2.alignment = TextAnchor.MiddleCenter;
			lbl2.fontSize = 22*(Screen.width / 320);
			lbl2.fontStyle = FontStyle.Normal;
			lbl2.normal.textColor = Color.grey;
			GUI.Label(new Rect(Screen.width*0.5f - Screen.width*0.3f, Screen.height*0.65f, Screen.width*0.6f,Screen.height*0.2f), "Under Construction", lbl2);
		}
	}

	private void CreateSnake() {
		float posX = 0;
		
		// Builds head (0), six bodies tagged SNAKE_1 to SNAKE_6, and a tail (7) along y = -3 from
		// x 0 to 1.75, all facing right. snakeLength counts up from the 0 set in GameBegin.
		for(int i=0; i<8; i++) {
			GameObject part;
			if(i==0) { //head
				part = Instantiate(Resources.Load("Prefabs/snakeHead")) as GameObject;
				part.transform.rotation = Quaternion.Euler(new Vector3(0,0,180));
				part.transform.renderer.material.mainTexture = tex_head_s;
				snakeHead = part.transform;
			} else if(i==7) { //tail
				part = Instantiate(Resources.Load("Prefabs/snakeTail")) as GameObject;
				part.transform.rotation = Quaternion.Euler(new Vector3(0,0,180));
				part.transform.renderer.material.mainTexture = tex_body_s;
			} else {
				part = Instantiate(Resources.Load("Prefabs/snakeBody")) as GameObject;
				part.transform.tag = "SNAKE_"+i;
				part.transform.renderer.material.mainTexture = tex_body_s;
			}
			
			posX = 0.0f+i*0.25f;
			part.transform.position = new Vector3(posX, -3.0f, 0);
			snakePos[i] = new Vector2(posX, -3.0f);
			snakeDir[i] = 1; // 0->up, 1->right, 2->down, 3->left
			snakeLength++;
			part.transform.parent = snakeObj.transform;
		}
	}
	
	private void CreateEnemy() {
		float posX = 0;
		
		// Mirrors CreateSnake for the enemy: x runs from 0 to -1.75 at y 3.9, the direction is up,
		// and the bodies are tagged ENEMY_1_1 to ENEMY_1_6.
		for(int i=0; i<8; i++) {
			GameObject part;
			if(i==0) { //head
				part = Instantiate(Resources.Load("Prefabs/enemyHead")) as GameObject;
				part.transform.renderer.material.mainTexture = tex_head_e;
				enemyHead = part.transform;
			} else if(i==7) { //tail
				part = Instantiate(Resources.Load("Prefabs/enemyTail")) as GameObject;
				part.transform.renderer.material.mainTexture = tex_body_e;
			} else {
				part = Instantiate(Resources.Load("Prefabs/enemyBody")) as GameObject;
				part.transform.renderer.material.mainTexture = tex_body_e;
				part.transform.tag = "ENEMY_1_"+i;
			}
			
			posX = 0.0f-i*0.25f;
			part.transform.position = new Vector3(posX, 3.9f, 0);
			enemyPos[i] = new Vector2(posX, 3.9f);
			enemyDir[i] = 0; // 0->up, 1->right, 2->down, 3->left
			enemyLength++;
			part.transform.parent = enemyObj.transform;
		}
	}
	
	private void CreateEnemy2() {
		float posX = 0;
		
		for(int i=0; i<8; i++) {
			GameObject part;
			if(i==0) { //head
				part = Instantiate(Resources.Load("Prefabs/enemyHead")) as GameObject;
				part.transform.renderer.material.mainTexture = tex_head_e;
				enemyHead = part.transform;
			} else if(i==7) { //tail
				part = Instantiate(Resources.Load("Prefabs/enemyTail")) as GameObject;
				part.transform.renderer.material.mainTexture = tex_body_e;
			} else {
				part = Instantiate(Resources.Load("Prefabs/enemyBody")) as GameObject;
				part.transform.renderer.material.mainTexture = tex_body_e;
				part.transform.tag = "ENEMY_1_"+i;
			}
			
			posX = 0.0f-i*0.25f;
			part.transform.position = new Vector3(posX, 3.9f, 0);
			enemyPos[i] = new Vector2(posX, 3.9f);
			enemyDir[i] = 0; // 0->up, 1->right, 2->down, 3->left
			enemyLength++;
			part.transform.parent = enemyObj.transform;
		}
	}
	
	private void MakeSnakeLonger() { //RED
		// Two free slots are needed: length 34 can grow to 36, but 35 is refused.
		if(snakeLength + 2 > snakePos.Length) {
			snakeSpeed = sSpeed;
			enemySpeed = eSpeed;
			return;
		}

		isNewPartAdding = true;
		
		GameObject part = Instantiate(Resources.Load("Prefabs/snakeBody")) as GameObject;
		GameObject part2 = Instantiate(Resources.Load("Prefabs/snakeBody")) as GameObject;	
		
		// The last two recorded points show which axis the tail lies on. Slots L-1, L and L+1 then
		// get points 0.1 apart ending at the old tail. For example, a tail at (1, 2) after (1,
		// 1.75) gives y values 1.8, 1.9 and 2.0.
		float ox = snakePos[snakeLength-2].x;
		float oy = snakePos[snakeLength-2].y;
		float lx = snakePos[snakeLength-1].x; 
		float ly = snakePos[snakeLength-1].y; 
		
		if(ox == lx) { //you must change all position. don't use different facotr for each component
			if(ly > oy) { //snake is moving up or down
				snakePos[snakeLength+1].y = ly;
				snakePos[snakeLength].y = ly-0.1f;
				snakePos[snakeLength-1].y = ly-0.2f;
			} else {
				snakePos[snakeLength+1].y = ly;
				snakePos[snakeLength].y = ly+0.1f;
				snakePos[snakeLength-1].y = ly+0.2f;
			}
			
			snakePos[snakeLength+1].x = lx;
			snakePos[snakeLength].x = lx;
			snakePos[snakeLength-1].x = lx;
			
		} else {
			if(lx > ox) { //snake is moving left or right
				snakePos[snakeLength+1].x = lx;
				snakePos[snakeLength].x = lx-0.1f;
				snakePos[snakeLength-1].x = lx-0.2f;
			} else {
				snakePos[snakeLength+1].x = lx;
				snakePos[snakeLength].x = lx+0.1f;
				snakePos[snakeLength-1].x = lx+0.2f;
			}
			
			snakePos[snakeLength+1].y = ly;
			snakePos[snakeLength].y = ly;
			snakePos[snakeLength-1].y = ly;
		}

		part.transform.renderer.material.mainTexture = tex_body_s;
		part.transform.position = new Vector3(lx, ly, 0);
		// Body tags are numbered by slot so MakeSnakeShorter can find the last bodies by number;
		// the existing tail object keeps its tag.
		part.transform.tag = "SNAKE_"+(snakeLength-1);
		part.transform.parent = snakeObj.transform;
		
		part2.transform.renderer.material.mainTexture = tex_body_s;
		part2.transform.position = new Vector3(snakePos[snakeLength].x, snakePos[snakeLength].y, 0);
		part2.transform.tag = "SNAKE_"+snakeLength;
		part2.transform.parent = snakeObj.transform;
		snakeLength += 2;
		// After the += 2, index snakeLength-3 is the old tail slot, so both new slots take its
		// direction.
		snakeDir[snakeLength-1] = snakeDir[snakeLength-3];
		snakeDir[snakeLength-2] = snakeDir[snakeLength-3];
		isNewPartAdding = false;

		snakeSpeed = sSpeed;
		enemySpeed = eSpeed;

		// Each red apple raises speed by 20% while it is below 5, for example 1.2 to 1.44.
		if(snakeSpeed < 5)
			snakeSpeed *= 1.2f;
	}
	
	IEnumerator SlowerSnake(int type) {
		isSnakeSlow = true;
		if(type == 0) {
			snakeSpeed *= 0.9f;
		} else {
			enemySpeed *= 0.9f;
		}
		yield return new WaitForSeconds(3);
		isSnakeSlow = false;
	}
		
	/// <summary>
	/// Swings at 100 degrees per second and flips direction every 60 degrees. Starting the sum at
	/// 30 makes the first swing half as long, so the head rocks plus or minus 30 degrees around its
	/// start. It stops when GameBegin clears isGameOver.
	/// </summary>
	IEnumerator SnakeHeadWag(Transform head) {
		float sum = 30.0f;
		bool isRotatingUp = false;
		while(isGameOver) {
			if(sum >= 60.0f) {
				isRotatingUp = !isRotatingUp;
				sum = 0.0f;
			}
			if(head != null) {
				if(isRotatingUp) {
					head.transform.Rotate(Vector3.forward*100 * Time.deltaTime, Space.World);
				} else {
					head.transform.Rotate(Vector3.back*100 * Time.deltaTime, Space.World);
				}
			}
			sum += 100.0f * Time.deltaTime;
			yield return 0;
		}
	}
	/// <summary>
	/// Mode 6 is a win and mode 1 wags the enemy head; any other mode wags the player head.
	/// isGameOverShowing keeps a second call from starting, and only PressGo clears it.
	/// </summary>
	IEnumerator GameOver(int mode) {
		isGameOverShowing = true;
		isGameBegun = false;
		isGameOver = true;
		snakeSpeed = 0;
		enemySpeed = 0;
		
		if(mode == 6) {
			if(soundEffects == 0)
				audio.PlayOneShot(victory);
		} else {
			if(soundEffects == 0)
				audio.PlayOneShot(loseGame);
		}

		if(mode == 1) {
			Vector3 pos = enemyHead.position;
			pos.z = -0.01f;
			enemyHead.position = pos;
			StartCoroutine(SnakeHeadWag(enemyHead));
		} else {
			Vector3 pos = snakeHead.position;
			// A negative z puts the head in front of the other parts while it wags.
			pos.z = -0.01f;
			snakeHead.position = pos;
			StartCoroutine(SnakeHeadWag(snakeHead));
		}

		// The time is taken before the 1.5 second pause so the pause is not counted.
		float gameTime = Time.time - gameTimer;
		yield return new WaitForSeconds(1.5f);

		if(PlayerPrefs.GetInt("BG_Music") == 0) {
			Camera.main.audio.volume = 0.3f;	
		}

		shiled.SetActive(true);
		// The result UI is activated before the lookups because GameObject.Find returns only
		// active objects.
		resultUI.SetActive(true);
		GameObject time = GameObject.Find("time");
		if(mode == 6) {
			time.GetComponent<UILabel>().text = gameTime.ToString("F3");
			// The best time is updated and saved only on a win that beats it.
			if(gameTime < bestTime) {
				bestTime = gameTime;
				PlayerPrefs.SetFloat("BestTime", bestTime);
			}
		} else {
			time.GetComponent<UILabel>().text = "N/A";
		}

		GameObject best = GameObject.Find("best");
		if(bestTime == 999)
			best.GetComponent<UILabel>().text = "N/A";
		else
			best.GetComponent<UILabel>().text = bestTime.ToString("F3");
	}
	private void MakeSnakeShorter() { //BLACK
		// At least nine parts are needed, so the snake never drops below its starting eight. With
		// length 10, SNAKE_7 and SNAKE_8 are removed and a new tail takes SNAKE_7's place. Only
		// snakeLength shrinks; the array entries are left as they are.
		if(snakeLength < 9)
			return;
		isNewPartAdding = true;
		GameObject oldTail = GameObject.FindGameObjectWithTag("SNAKE_TAIL");
		GameObject newTail = Instantiate(Resources.Load("Prefabs/snakeTail")) as GameObject;
		newTail.transform.renderer.material.mainTexture = tex_body_s;
		newTail.transform.parent = snakeObj.transform;
		
		GameObject lastPart = GameObject.FindGameObjectWithTag("SNAKE_"+(snakeLength-3));
		Vector3 pos = lastPart.transform.position;
		
		newTail.transform.position = pos;
		
		Destroy(oldTail);
		Destroy(lastPart);
		
		GameObject lastPart2 = GameObject.FindGameObjectWithTag("SNAKE_"+(snakeLength-2)); //tag is alredy changed in MakeSnakeLonger()
		Destroy(lastPart2);
		snakeLength -= 2;
		
		isNewPartAdding = false;
	}
	
	private void MakeEnemyShorter() { //BLACK
		// Same rule as MakeSnakeShorter, but the existing ENEMY_1_TAIL is moved rather than
		// replaced.
		if(enemyLength < 9)
			return;

		isNewPartAdding = true;
		
		GameObject lastPart = GameObject.FindGameObjectWithTag("ENEMY_1_"+(enemyLength-3));
		Vector3 pos = lastPart.transform.position;
		
		Destroy(lastPart);		
		
		GameObject lastPart2 = GameObject.FindGameObjectWithTag("ENEMY_1_"+(enemyLength-2)); //tag is alredy changed in MakeEnemyLonger()
		Destroy(lastPart2);
		
		GameObject tail = GameObject.FindGameObjectWithTag("ENEMY_1_TAIL");
		tail.transform.position = pos;
		
		enemyLength -= 2;
		
		isNewPartAdding = false;
	}
	

	
	private void MakeEnemyLonger() { //RED
		// Mirror of MakeSnakeLonger for enemyPos, enemyDir and the ENEMY_1_ tags, with the speed
		// increase applied to the enemy.
		if(enemyLength + 2 > enemyPos.Length) {
			snakeSpeed = sSpeed;
			enemySpeed = eSpeed;
			return;
		}
		isNewPartAdding = true;
		
		GameObject part = Instantiate(Resources.Load("Prefabs/enemyBody")) as GameObject;
		GameObject part2 = Instantiate(Resources.Load("Prefabs/enemyBody")) as GameObject;	
		
		float ox = enemyPos[enemyLength-2].x;
		float oy = enemyPos[enemyLength-2].y;
		float lx = enemyPos[enemyLength-1].x; 
		float ly = enemyPos[enemyLength-1].y; 
		
		if(ox == lx) { //you must change all position. don't use different facotr for each component
			if(ly > oy) { //snake is moving up or down
				enemyPos[enemyLength+1].y = ly;
				enemyPos[enemyLength].y = ly-0.1f;
				enemyPos[enemyLength-1].y = ly-0.2f;
			} else {
				enemyPos[enemyLength+1].y = ly;
				enemyPos[enemyLength].y = ly+0.1f;
				enemyPos[enemyLength-1].y = ly+0.2f;
			}
			
			enemyPos[enemyLength+1].x = lx;
			enemyPos[enemyLength].x = lx;
			enemyPos[enemyLength-1].x = lx;
			
		} else {
			if(lx > ox) { //snake is moving left or right
				enemyPos[enemyLength+1].x = lx;
				enemyPos[enemyLength].x = lx-0.1f;
				enemyPos[enemyLength-1].x = lx-0.2f;
			} else {
				enemyPos[enemyLength+1].x = lx;
				enemyPos[enemyLength].x = lx+0.1f;
				enemyPos[enemyLength-1].x = lx+0.2f;
			}
			
			enemyPos[enemyLength+1].y = ly;
			enemyPos[enemyLength].y = ly;
			enemyPos[enemyLength-1].y = ly;
		}
		
		part.transform.renderer.material.mainTexture = tex_body_e;
		part.transform.position = new Vector3(lx, ly, 0);
		part.transform.tag = "ENEMY_1_"+(enemyLength-1);
		part.transform.parent = enemyObj.transform;
		
		part2.transform.renderer.material.mainTexture = tex_body_e;
		part2.transform.position = new Vector3(enemyPos[enemyLength].x, enemyPos[enemyLength].y, 0);
		part2.transform.tag = "ENEMY_1_"+enemyLength;
		part2.transform.parent = enemyObj.transform;
		enemyLength += 2;
		enemyDir[enemyLength-1] = enemyDir[enemyLength-3];
		enemyDir[enemyLength-2] = enemyDir[enemyLength-3];
		isNewPartAdding = false;

		snakeSpeed = sSpeed;
		enemySpeed = eSpeed;
		
		if(enemySpeed < 5)
			enemySpeed *= 1.2f;
	}
	
	private void GameBegin() {
		gameCnt++;
		// gameCnt starts at 0 for each instance, so the interstitial ad shows on the third, sixth
		// and later rounds in this scene.
		if(gameCnt % 3 == 0) { //play interstitial ad
			CBBinding.showInterstitial(null);
		}
		
		// Lengths are zeroed because the Create methods count up from the current value.
		enemyLength = 0;
		snakeLength = 0;
		CreateSnake();
		CreateEnemy();

		isGameOver = false;

		// Nothing moves until PressGo sets the speeds.
		startUI.SetActive(true);
	}
	
	private void CreateFood(int type1) {
		float posX = Random.Range(-2.8f, 2.8f);
		float posY = Random.Range(-3.6f, 4.5f);
	 
		GameObject food;
		// Random.Range with ints excludes 11, so rolls 0 to 10 give black apple_b 2/11, apple_bl
		// 2/11, apple_lr 2/11 and red apple_r 5/11 of the time.
		int type = Random.Range(0,11);
		if(type >= 9) {
			food = Instantiate(Resources.Load("Prefabs/apple_b")) as GameObject;
		} else if(type >= 7) {
			food = Instantiate(Resources.Load("Prefabs/apple_bl")) as GameObject;
		} else if(type >= 5) {
			food = Instantiate(Resources.Load("Prefabs/apple_lr")) as GameObject;
		} else {
			food = Instantiate(Resources.Load("Prefabs/apple_r")) as GameObject;
		}
		food.transform.position = new Vector3(posX, posY, 0);
		StartCoroutine(RemoveApple(food, type));
	}
		
	IEnumerator RemoveApple(GameObject food, int type) {
		// Only roll 0 (a red apple) lasts 5 to 8 seconds; every other roll lasts 12 to 35 seconds.
		if(type == 0) {
			yield return new WaitForSeconds(Random.Range(5,9));
		} else {
			yield return new WaitForSeconds(Random.Range(12,36));
		}
		Destroy(food);
	}
	
	IEnumerator ClearScreen() {
		// Tags are matched by substring, so heads, tails, bodies and all apple kinds are removed.
		GameObject[] objs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		foreach(GameObject obj in objs) {
			if(obj.transform.tag.Contains("SNAKE") || obj.transform.tag.Contains("ENEMY") || obj.transform.tag.Contains("APPLE")) {
				Destroy(obj);
			}
		}
		// Destroy takes effect after the frame, and the pause keeps removed parts from sharing
		// tags with the new ones made in GameBegin.
		yield return new WaitForSeconds(0.3f);
		
		GameBegin();
	}

	void PressBack() {
		// The Challenge event list is emptied before loading the Cover scene.
		Challenge.aState.Clear();
		Application.LoadLevel("Cover");
	}
	
	void PressLeaderboard() {
		StartCoroutine(ShowLeaderboard());
	}

	IEnumerator ShowLeaderboard() {
		// OnGUI shows the Under Construction label for two seconds while this flag is set.
		isLeaderboardPressed = true;
		yield return new WaitForSeconds(2);
		isLeaderboardPressed = false;
	}

	void PressReplay() {
		resultUI.SetActive(false);
		shiled.SetActive(false);
		StartCoroutine(ClearScreen());
	}

	void PressGo() {
		startUI.SetActive(false);
		if(PlayerPrefs.GetInt("BG_Music") == 0) {
			Camera.main.audio.volume = 0.6f;	
		}
		// Resetting aTimer puts the first food one second after Go. gameTimer starts the clock
		// shown by OnGUI and read by GameOver.
		snakeSpeed = 1.2f;
		enemySpeed = 1.2f;
		aTimer = Time.time;
		gameTimer = Time.time;
		enemyTimer = Time.time;
		isGameBegun = true;
		isGameOverShowing = false;
		EnemyController.noFindTimer = Time.time;
	}
}
