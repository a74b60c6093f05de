/*
 * Runs one challenge round of a snake game: a player snake and up to three enemy snakes move on
 * the board, while apples spawn and expire. Per-part positions, directions, lengths and speeds sit
 * in public static arrays that other scripts read and write. Those scripts also post numeric
 * events into aState. Update drains these events each frame and turns them into growing,
 * shrinking, slowing, enemy removal or game over. A round begins with GameBegin, which builds the
 * snakes and shows the start UI; PressGo starts play; GameOver shows results; PressReplay clears
 * the board through ClearScreen and calls GameBegin again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Challenge : MonoBehaviour {
    /// <summary>
    /// Each entry packs who and what as whoEat * 10 + eventCode: whoEat 0 is the player, and 1 to 3
    /// is an enemy slot tag (slot index + 1). For example, 23 means enemy slot 1 ate a speed apple.
    /// </summary>
    public static List<int> aState = new List<int>();   //  0 is snake head && 1 is enemy head

	/// <summary>
	/// One parent object per enemy slot. It is set to null as soon as DestroyEnemy starts removing
	/// that enemy.
	/// </summary>
	public GameObject[] enemyObj = new GameObject[3];

    public static  int snakeLength = 0;
    private        int snakeSkin;
    public static  bool isGameBegun = false;
    public static  bool isGameOver = false;
    private bool isSnakeSlow = false;
    public static bool isNewPartAdding = false;
    private bool isGameOverShowing = false;

	/// <summary>
	/// Part count per enemy slot. A slot counts as free only when this is 0 and the matching
	/// enemyObj is null.
	/// </summary>
	public  static int[] enemyLength = new int[3];
	private int[] enemySkin = new int[3];

    private int score = 0;
    private int bestScore;

    /// <summary>
    /// Cleared while aState is walked and set again after it is emptied.
    /// </summary>
    private bool isStateArrayFree = true;

    public static float snakeSpeed = 0;
    public static float[] enemySpeed = new float[3];

    private float aTimer;

    /// <summary>
    /// Seconds to wait before the next enemy spawn. After each spawn it is re-rolled to a whole
    /// number from 8 to 16.
    /// </summary>
    private float vCrSnakeTimer =  14.0f;
    private float crSnakeTimer  =  0.0f;
    public static float gameTimer;

    /// <summary>
    /// Index 0 is the head. The 36 slots cover the longest snake plus the two slots MakeSnakeLonger
    /// writes past the current end.
    /// </summary>
    public static Vector2[] snakePos = new Vector2[36];
    public static int[]  snakeDir = new int[36];
    /// <summary>
    /// Indexed [slot, part] with the same layout as snakePos. There is one row per enemy slot.
    /// </summary>
    public static Vector2[,] enemyPos = new Vector2[3, 36];
    public static int[,]     enemyDir = new int[3, 36];

    private float sSpeed;
    private float eSpeed;
    float screenW, screenH;

    /// <summary>
    /// Counts GameBegin calls, including the first one from Start. It decides when the interstitial
    /// is shown.
    /// </summary>
    private int gameCnt;

    /// <summary>
    /// Counts live enemies plus any enemy still being removed. DestroyEnemy decrements it only
    /// after the last part is gone.
    /// </summary>
    private int enemyCnt = 0;
    public GameObject snakeObj;

    private Texture2D[] tex_head = new Texture2D[5];
    private Texture2D[] tex_body = new Texture2D[5];

    private int soundEffects;

    public GameObject resultUI;
    public GameObject startUI;
    public GameObject shiled;

    public AudioClip biteApple;
    public AudioClip biteBlack;
    public AudioClip victory;
    public AudioClip tada;
    public AudioClip loseGame;

    /// <summary>
    /// enemyHead points at the head of the most recently spawned enemy. GameOver mode 1 wags it.
    /// </summary>
    private Transform snakeHead, enemyHead;

    private string leaderboard_ID = "YOUR_LEADERBOARD_ID";
    private bool isLeaderboardPressed = false;

    void Awake() {
        // PlayerPrefs.GetInt returns 0 for a missing key, so music plays at 0.6 volume unless
        // BG_Music was saved as 1.
        if (PlayerPrefs.GetInt("BG_Music") == 1) { Camera.main.audio.Stop(); }
        else { Camera.main.audio.volume = 0.6f; }

        // Screen size is cached once here; OnGUI lays out its labels from these values.
        screenW = Screen.width;  screenH = Screen.height;
    }

    // Use this for initialization
    void Start() {
        // Index k of tex_head and tex_body is skin k. Selected_Skin and the enemy skin roll must
        // stay within 0 to 4.
        tex_head[0] = Resources.Load("Images/head_g") as Texture2D;
        tex_body[0] = Resources.Load("Textures/Bodies/body_g") as Texture2D;
        tex_head[1] = Resources.Load("Images/head_r") as Texture2D;
        tex_body[1] = Resources.Load("Textures/Bodies/body_r") as Texture2D;
        tex_head[2] = Resources.Load("Images/head_b") as Texture2D;
        tex_body[2] = Resources.Load("Textures/Bodies/body_b") as Texture2D;
        tex_head[3] = Resources.Load("Images/head_br") as Texture2D;
        tex_body[3] = Resources.Load("Textures/Bodies/body_br") as Texture2D;
        tex_head[4] = Resources.Load("Images/head_bl") as Texture2D;
        tex_body[4] = Resources.Load("Textures/Bodies/body_bl") as Texture2D;

        // Sound effects play only when this value is 0, which is also the default for a missing
        // key.
        soundEffects = PlayerPrefs.GetInt("Sound_Effects");

        bestScore = PlayerPrefs.GetInt("BestScore_C");
        snakeSkin = PlayerPrefs.GetInt("Selected_Skin");

        GameBegin();
    }

    // Update is called once per frame
    void Update() {

        // Nothing spawns and no events are handled until PressGo sets isGameBegun, or after
        // GameOver sets isGameOver.
        if (isGameBegun && (isGameOver == false)) {
				// One apple is spawned every 1.5 seconds of game time.
				if (Time.time - aTimer > 1.5f ) {   // for apple
					CreateFood();
					aTimer = Time.time;
				}
				// The first extra enemy arrives vCrSnakeTimer seconds after PressGo, which is 14
				// s. CreateEnemy returns early when three enemies already exist.
				if (Time.time - crSnakeTimer > vCrSnakeTimer) {   // for enemy
					crSnakeTimer = Time.time;
					CreateEnemy(1);
					vCrSnakeTimer = Random.Range(8, 17);
				}

			if (isStateArrayFree) {
				isStateArrayFree = false;
				// Example: item 32 gives whoEat 3, enemyIdx 2 and eventCode 2, so
				// MakeEnemyShorter(2) runs. For item 61, DestroyEnemy receives whoEat, which is
				// the slot tag, not the index.
				foreach (int item in aState) {
					int whoEat = item/10;
					int enemyIdx;  if(whoEat==0) { enemyIdx = 0; }  else { enemyIdx = whoEat - 1; }  int eventCode = item%10;
					if (eventCode == 6) {
						StartCoroutine(DestroyEnemy(whoEat));
					}
					else if (eventCode == 1) {  // for eat apple normal
                        if(soundEffects == 0) { audio.PlayOneShot(biteApple); }

                        if (whoEat == 0) {  // for snake
							MakeSnakeLonger();
                        }
                        else {  // for enemy
							MakeEnemyLonger(enemyIdx);
                        }
					}
					else if (eventCode == 2) { // for eat apple map
                        if(soundEffects == 0) { audio.PlayOneShot(biteApple); }
                        
                        if (whoEat == 0) {  // for snake
                            MakeSnakeShorter();
                        }
                        else {  // for enemy
							MakeEnemyShorter(enemyIdx);
                        }
					}
					else if (eventCode == 3) { // for eat apple speed
                        if(soundEffects == 0) { audio.PlayOneShot(biteApple); }

                        if (whoEat == 0) {  // for snake
							// A speed apple scales the value by 0.9 only while it is above 0.5.
							// For example, 1.2 becomes 1.08, and a value of 0.5 or less stays
							// unchanged.
							if (snakeSpeed > 0.5f) { snakeSpeed *= 0.9f; }
                        }
                        else {  // for enemy
							if (enemySpeed[enemyIdx] > 0.5f) { enemySpeed[enemyIdx] *= 0.9f; }
                        }
					}
					else if (eventCode == 4) {
                        if(soundEffects == 0) { audio.PlayOneShot(biteBlack); }

                        // isGameOverShowing stays true until PressGo, so only the first game-over
                        // event of a round starts GameOver.
                        if (isGameOverShowing == false) {  StartCoroutine(GameOver(2));    }
					}
					else if (eventCode == 9) {
                        if (isGameOverShowing == false) {  StartCoroutine(GameOver(1));   }
					}
				}
				// The list is emptied after every pass, so each posted event is handled once.
				aState.Clear();

				isStateArrayFree = true;
			}
        }
    }

    void OnGUI() {
        GUIStyle aStyle = GUI.skin.GetStyle("Label");

        aStyle.alignment = TextAnchor.MiddleRight;
        // The scale factor is truncated to an integer. A 480-pixel-wide screen gives (int)1.5 = 1
        // and a 24-point font; a 1080-pixel one gives 3 and 72 points.
        aStyle.fontSize = 24 * (int)(screenW / 320.0f);  aStyle.fontStyle = FontStyle.Italic;
        aStyle.normal.textColor = Color.yellow;
        GUI.Label(new Rect(screenW - screenW * 0.4f, 2.0f, screenW * 0.35f, screenH * 0.1f), "Challenge", aStyle);

        if (isGameBegun && (isGameOver==false)) {
            aStyle.alignment = TextAnchor.MiddleLeft;
            aStyle.fontSize = 28 * (int)(screenW / 320.0f);  aStyle.fontStyle = FontStyle.Normal;
            aStyle.normal.textColor = Color.white;
            GUI.Label(new Rect(6.0f, 2.0f, screenW * 0.35f, screenH * 0.1f), score.ToString(), aStyle);
        }

		// This stays true for two seconds after PressLeaderboard, through ShowLeaderboard.
		if (isLeaderboardPressed) {
			GUIStyle bStyle = GUI.skin.GetStyle("Label");
			bStyle.alignment = TextAnchor.MiddleCenter;
			bStyle.fontSize = 22 * (Screen.width / 320);  bStyle.fontStyle = FontStyle.Normal;
			bStyle.normal.textColor = Color.gray;
			GUI.Label(new Rect(Screen.width*0.5f - Screen.width * 0.3f, Screen.height * 0.65f, Screen.width * 0.6f, Screen.height * 0.2f), "Under Construction", bStyle);
		}
	}

    //----------  Snake Part  ------------
    void CreateSnake() {
        // The parts start in a row at y = -3 with x = 0, 0.25 … 1.75, head first. snakeLength goes
        // from 0, as reset by GameBegin, to 8.
        for (int i = 0; i < 8; i++) {   // length of snake's body is 8
            GameObject moPart;

            if (i == 0) {
                moPart = Instantiate(Resources.Load("Prefabs/snakeHead")) as GameObject;
                moPart.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                moPart.transform.renderer.material.mainTexture = tex_head[snakeSkin];
                // head
                snakeHead = moPart.transform;
            }
            else if (i == 7) {  // tail
                moPart = Instantiate(Resources.Load("Prefabs/snakeTail")) as GameObject;
                moPart.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));

                moPart.transform.renderer.material.mainTexture = tex_body[snakeSkin];
            }
            else {  // body
                moPart = Instantiate(Resources.Load("Prefabs/snakeBody")) as GameObject;
                // Body parts get tags SNAKE_1 to SNAKE_6, matching their snakePos index.
                // MakeSnakeShorter finds parts by these tags.
                moPart.transform.tag = "SNAKE_" + i;

                moPart.transform.renderer.material.mainTexture = tex_body[snakeSkin];
            }

            float aPos = 0.0f + i * 0.25f;
            moPart.transform.position = new Vector3(aPos, -3.0f, 0.0f);

            snakePos[i] = new Vector2(aPos, -3.0f);

            snakeDir[i] = 1;    // snake is looked toward the right

            snakeLength++;

            // set this as a child of snakeObj
            moPart.transform.parent = snakeObj.transform;
        }
    }
    
    //----------  Enemy Part  ----------
    void CreateEnemy(int mode) {
		int enemyIdx, enemyTag;

		// Three slots at most. The first empty slot whose last enemy is wholly removed is taken,
		// and its tag is the slot index + 1, which matches the whoEat values in the event list.
		if (enemyCnt >= 3) { return; } // at most 3 enemies
		for (enemyIdx = 0; enemyIdx < 3; enemyIdx++) {
			// A slot still mid-removal in DestroyEnemy has a null object but a nonzero length, so
			// it is skipped.
			if (enemyObj[enemyIdx]==null && enemyLength[enemyIdx]==0) {
				enemyObj[enemyIdx] = new GameObject();
				break;
			}
		}
		enemyTag = enemyIdx + 1;

        float postx = 0.0f;
        float posty;

        if (mode == 0) {    // from very first game start screen
            postx = 0.0f; posty = 3.9f;
        }
        else {   // from inside a game progress screen
            postx = -3.5f;
            // The enemy comes in at x = -3.5 on the row away from the player's tail. A tail with x
            // below 0.4 puts the enemy at y = 4.4; otherwise it goes to y = -3.6.
            Vector3 sPos = GameObject.FindGameObjectWithTag("SNAKE_TAIL").transform.position;

            if (sPos.x < 0.4f) { posty = 4.4f; }
            else { posty = -3.6f; }
        }

        int r;
		// The roll repeats until it differs from the player's skin. With five skins, four values
		// can end the loop.
		while (true) { r = Random.Range(0, 5);  if(r != snakeSkin) break; }
		enemySkin[enemyIdx] = r ;

        for (int i = 0; i < 8; i++) {   // length of snake's body is 8
            GameObject moPart;

            if (i == 0) {
                moPart = Instantiate(Resources.Load("Prefabs/enemyHead")) as GameObject;
                moPart.transform.renderer.material.mainTexture = tex_head[r];
                // we store the pivot of head
                enemyHead = moPart.transform;
                // The tags carry the slot tag, so ENEMY_2_HEAD, ENEMY_2_1 … ENEMY_2_6 and
                // ENEMY_2_TAIL all belong to slot 1. DestroyEnemy and the shrink and grow methods
                // look parts up by these names.
                moPart.transform.tag = "ENEMY_" + enemyTag + "_HEAD";
            }
            else if (i == 7) {  // tail
                moPart = Instantiate(Resources.Load("Prefabs/enemyTail")) as GameObject;
                moPart.transform.renderer.material.mainTexture = tex_body[r];
                moPart.transform.tag = "ENEMY_" + enemyTag + "_TAIL";
            }
            else {  // body
                moPart = Instantiate(Resources.Load("Prefabs/enemyBody")) as GameObject;
                moPart.transform.renderer.material.mainTexture = tex_body[r];

                moPart.transform.tag = "ENEMY_" + enemyTag + "_" + i ;
            }

            // Enemy parts run leftwards from postx. In mode 1 the head is at -3.5 and the tail at
            // -5.25.
            float aPos = postx - i * 0.25f;
            moPart.transform.position = new Vector3(aPos, posty, 0.0f);
            enemyPos[enemyIdx, i] = new Vector2(aPos, posty);

            enemyDir[enemyIdx, i] = 0; // enemy is looked toward the left

            enemyLength[enemyIdx] ++;

            // set this as a child of enemyObj
			moPart.transform.parent = enemyObj[enemyIdx].transform;
        }

		// The slot parent gets tag Enemy1 to Enemy3. DestroyEnemy finds the parent by that tag,
		// and ClearScreen matches the "Enemy" text.
		enemyObj[enemyIdx].transform.tag = "Enemy" + enemyTag;
		enemyObj[enemyIdx].AddComponent("EnemyControllerC");

		enemySpeed[enemyIdx] = 1.2f;
        // Only the first two enemies of a round can start slower. Example: with snakeSpeed 1.44,
        // 1.2 < 1.296, so the enemy gets 1.2 × 0.94 = 1.128.
        if (enemyCnt + 1 <= 2) {  // a little bit slow
            if (enemySpeed[enemyIdx] < snakeSpeed * 0.9f) {
                enemySpeed[enemyIdx] *= 0.94f;
            }
        }
        enemyCnt++;
    }

	void MakeSnakeLonger() {
		// Lengths start at 8 and change by two. A 24-part snake still passes this check and grows
		// to 26, writing up to index 25.
		if (snakeLength > 24) { return; }  // max length of 25
        isNewPartAdding = true;

        GameObject moPart_a = Instantiate(Resources.Load("Prefabs/snakeBody")) as GameObject;
        GameObject moPart_b = Instantiate(Resources.Load("Prefabs/snakeBody")) as GameObject;

        float dir_tail_prev_x = snakePos[snakeLength - 2].x;  float dir_tail_prev_y = snakePos[snakeLength - 2].y;
        float dir_tail_x = snakePos[snakeLength - 1].x;       float dir_tail_y = snakePos[snakeLength - 1].y;

        // Example: tail (1.75, -3), previous part (1.5, -3), length 8. This takes the horizontal
        // branch with tail x greater, so x[9] = 1.75, x[8] = 1.65, x[7] = 1.55, and y stays -3.
        if (dir_tail_prev_x == dir_tail_x) {
            if (dir_tail_y > dir_tail_prev_y) {   // should be added to down
                snakePos[snakeLength+1].y = dir_tail_y;
                snakePos[snakeLength].y = dir_tail_y - 0.1f;   snakePos[snakeLength-1].y = dir_tail_y - 0.2f;
            }
            else {  // should be added to up 
                snakePos[snakeLength+1].y = dir_tail_y;
                snakePos[snakeLength].y = dir_tail_y + 0.1f;   snakePos[snakeLength-1].y = dir_tail_y + 0.2f;
            }
            snakePos[snakeLength+1].x = dir_tail_x;  snakePos[snakeLength].x = dir_tail_x;  snakePos[snakeLength-1].x = dir_tail_x;
        }
        else {
            if (dir_tail_x > dir_tail_prev_x) {   // should be added left
                snakePos[snakeLength+1].x = dir_tail_x;
                snakePos[snakeLength].x = dir_tail_x - 0.1f;   snakePos[snakeLength-1].x = dir_tail_x - 0.2f;
            }
            else {  // should be added to right
                snakePos[snakeLength+1].x = dir_tail_x;
                snakePos[snakeLength].x = dir_tail_x + 0.1f;   snakePos[snakeLength-1].x = dir_tail_x + 0.2f;
            }
            snakePos[snakeLength+1].y = dir_tail_y;  snakePos[snakeLength].y = dir_tail_y;  snakePos[snakeLength-1].y = dir_tail_y;
        }

        moPart_a.transform.renderer.material.mainTexture = tex_body[snakeSkin];
        moPart_a.transform.position = new Vector3(dir_tail_x, dir_tail_y, 0.0f);
		// The two new parts are tagged with the old tail index and the old length, here SNAKE_7
		// and SNAKE_8. This keeps tag numbers in step with snakePos indices for MakeSnakeShorter.
		moPart_a.transform.tag = "SNAKE_" + (snakeLength - 1);
        moPart_a.transform.parent = snakeObj.transform;

        moPart_b.transform.renderer.material.mainTexture = tex_body[snakeSkin];
        moPart_b.transform.position = new Vector3(snakePos[snakeLength].x, snakePos[snakeLength].y, 0.0f);
		moPart_b.transform.tag = "SNAKE_" + snakeLength;
        moPart_b.transform.parent = snakeObj.transform;

        snakeLength += 2;   // 체인질 하는코드때문에
        // After the length grows to 10, directions 9 and 8 are both copied from direction 7, the
        // old tail's index.
        snakeDir[snakeLength-1] = snakeDir[snakeLength-3];
        snakeDir[snakeLength-2] = snakeDir[snakeLength-3];

        isNewPartAdding = false;

        // Each growth multiplies snakeSpeed by 1.2 while it is under 5. For example, 1.2 becomes
        // 1.44.
        if (snakeSpeed < 5.0f) snakeSpeed *= 1.2f;
    }

	void MakeSnakeShorter() {
        // Snakes of 8 parts or fewer are left alone, so the starting length is the floor.
        if(snakeLength < 9) { return; }
        isNewPartAdding = true;

        GameObject tail = GameObject.FindGameObjectWithTag("SNAKE_TAIL");


        // Example, length 10: the tail moves to where SNAKE_7 was, then SNAKE_7 and SNAKE_8 are
        // destroyed, and the length returns to 8.
        GameObject obj = GameObject.FindGameObjectWithTag("SNAKE_" + (snakeLength-3));
        tail.transform.position = obj.transform.position;
        Destroy(obj);

        GameObject obj2 = GameObject.FindGameObjectWithTag("SNAKE_" + (snakeLength-2));
        Destroy(obj2);

        snakeLength -= 2;
        isNewPartAdding = false;
    }

	void MakeEnemyShorter(int idx) {
		int enemyTag = idx + 1;
		// Same floor of 8 parts as MakeSnakeShorter. The lookups use the slot tag, so only enemy
		// idx is touched.
		if (enemyLength[idx] < 9) { return; }
        isNewPartAdding = true;

		GameObject tail = GameObject.FindGameObjectWithTag("ENEMY_" + enemyTag + "_TAIL");

		// The tail takes the place of part length - 3, then that part and part length - 2 are
		// destroyed. This relies on MakeEnemyLonger's tag numbering.
		GameObject obj = GameObject.FindGameObjectWithTag("ENEMY_" + enemyTag + "_" + (enemyLength[idx]-3));
        tail.transform.position = obj.transform.position;
        Destroy(obj);

		GameObject obj2 = GameObject.FindGameObjectWithTag("ENEMY_" + enemyTag + "_" + (enemyLength[idx] - 2));
		Destroy(obj2);

		enemyLength[idx] -= 2;
        isNewPartAdding = false;
    }

	void MakeEnemyLonger(int idx) {
		int enemyTag = idx + 1;
		if (enemyLength[idx] > 24) { return; }  // max length of 25
        isNewPartAdding = true;

        GameObject moPart_a = Instantiate(Resources.Load("Prefabs/enemyBody")) as GameObject;
        GameObject moPart_b = Instantiate(Resources.Load("Prefabs/enemyBody")) as GameObject;

		// This uses the same tail-extension layout as MakeSnakeLonger, applied to this slot's row
		// of enemyPos.
		float dir_tail_prev_x = enemyPos[idx, enemyLength[idx] - 2].x;  float dir_tail_prev_y = enemyPos[idx, enemyLength[idx] - 2].y;
		float dir_tail_x = enemyPos[idx, enemyLength[idx] - 1].x;       float dir_tail_y = enemyPos[idx, enemyLength[idx] - 1].y;

        if (dir_tail_prev_x == dir_tail_x) {
            if (dir_tail_y > dir_tail_prev_y) {   // should be added to down
				enemyPos[idx, enemyLength[idx] + 1].y = dir_tail_y;
				enemyPos[idx, enemyLength[idx]].y = dir_tail_y - 0.1f;   enemyPos[idx, enemyLength[idx] - 1].y = dir_tail_y - 0.2f;
            }
            else {  // should be added to up 
				enemyPos[idx, enemyLength[idx] + 1].y = dir_tail_y;
				enemyPos[idx, enemyLength[idx]].y = dir_tail_y + 0.1f;   enemyPos[idx, enemyLength[idx] - 1].y = dir_tail_y + 0.2f;
            }
			enemyPos[idx, enemyLength[idx] + 1].x = dir_tail_x;  enemyPos[idx, enemyLength[idx]].x = dir_tail_x;  enemyPos[idx, enemyLength[idx] - 1].x = dir_tail_x;
        }
        else {
            if (dir_tail_x > dir_tail_prev_x) {   // should be added left
				enemyPos[idx, enemyLength[idx] + 1].x = dir_tail_x;
				enemyPos[idx, enemyLength[idx]].x = dir_tail_x - 0.1f;   enemyPos[idx, enemyLength[idx] - 1].x = dir_tail_x - 0.2f;
            }
            else {  // should be added to right
				enemyPos[idx, enemyLength[idx] + 1].x = dir_tail_x;
				enemyPos[idx, enemyLength[idx]].x = dir_tail_x + 0.1f;   enemyPos[idx, enemyLength[idx] - 1].x = dir_tail_x + 0.2f;
            }
			enemyPos[idx, enemyLength[idx] + 1].y = dir_tail_y;  enemyPos[idx, enemyLength[idx]].y = dir_tail_y;  enemyPos[idx, enemyLength[idx] - 1].y = dir_tail_y;
        }

		moPart_a.transform.renderer.material.mainTexture = tex_body[enemySkin[idx]];
        moPart_a.transform.position = new Vector3(dir_tail_x, dir_tail_y, 0.0f);
		moPart_a.transform.tag = "ENEMY_" + enemyTag + "_" + (enemyLength[idx] - 1);
		moPart_a.transform.parent = enemyObj[idx].transform;

		moPart_b.transform.renderer.material.mainTexture = tex_body[enemySkin[idx]];
		moPart_b.transform.position = new Vector3(enemyPos[idx, enemyLength[idx]].x, enemyPos[idx, enemyLength[idx]].y, 0.0f);
		moPart_b.transform.tag = "ENEMY_" + enemyTag + "_" + (enemyLength[idx]);
		moPart_b.transform.parent = enemyObj[idx].transform;

		enemyLength[idx] += 2;   // 체인질 하는코드때문에
		// After the length grows, the two new trailing slots are overwritten with the position of
		// the slot before them. The offsets written above end up replaced, and enemyDir is left
		// unchanged.
		enemyPos[idx, enemyLength[idx] - 1] = enemyPos[idx, enemyLength[idx] - 3];  // 이렇게 안하면 체인질 시 잠깐 이상한 곳을 갔다옴
		enemyPos[idx, enemyLength[idx] - 2] = enemyPos[idx, enemyLength[idx] - 3];

        isNewPartAdding = false;

        // Speed grows by 1.2 per growth while under 5, the same as the player.
        if (enemySpeed[idx] < 5.0f) enemySpeed[idx] *= 1.2f;
    }

    // ------------- Apple and Snake --------------   
    void CreateFood() {
        // random food position
        float positionX = Random.Range(-2.8f, 2.8f);
        // Apples land anywhere in x -2.8 to 2.8 and y -3.6 to 4.5. The float overload of
        // Random.Range can return either end.
        float positionY = Random.Range(-3.6f, 4.5f);

        GameObject obj;
        // The integer Range excludes 11, so type runs from 0 to 10: 9–10 give apple_b, 7–8
        // apple_bl, 5–6 apple_lr, and 0–4 apple_r.
        int type = Random.Range(0, 11);
        if(type>=9) {
            obj = Instantiate(Resources.Load("Prefabs/apple_b")) as GameObject;// we get a prefab's instance
            obj.transform.position = new Vector3(positionX, positionY, 0.0f);
            // Each apple gets its own removal timer, so apples that are never eaten still
            // disappear.
            StartCoroutine(RemoveApple(obj, type));
        }
        else if(type>=7) {
            obj = Instantiate(Resources.Load("Prefabs/apple_bl")) as GameObject;// we get a prefab's instance
            obj.transform.position = new Vector3(positionX, positionY, 0.0f);
            StartCoroutine(RemoveApple(obj, type));
        }
        else if(type>=5) {
            obj = Instantiate(Resources.Load("Prefabs/apple_lr")) as GameObject;// we get a prefab's instance
            obj.transform.position = new Vector3(positionX, positionY, 0.0f);
            StartCoroutine(RemoveApple(obj, type));
        }
        else {
            obj = Instantiate(Resources.Load("Prefabs/apple_r")) as GameObject;// we get a prefab's instance
            obj.transform.position = new Vector3(positionX, positionY, 0.0f);
            StartCoroutine(RemoveApple(obj, type));
        }
    }

    // apple function
    IEnumerator RemoveApple(GameObject food, int type) {
        // Only type 0 gets the short 5 to 8 s life. Every other value, including type 1 to 4 (which
        // also spawn apple_r), waits 12 to 35 s.
        if(type==0) { // for redApple
            // The integer Range excludes the upper bound, so the waits are whole seconds: 5 to 8
            // here and 12 to 35 below.
            yield return new WaitForSeconds(UnityEngine.Random.Range(5, 9));
        }
        else {
            yield return new WaitForSeconds(UnityEngine.Random.Range(12, 36));
        }
        Destroy(food);
    }

    // slower function
    IEnumerator SlowerSnake() {   // IEnumerator type has a interface of MoveNext
        // The 0.9 scaling is not undone when the three seconds end. Only isSnakeSlow is reset.
        isSnakeSlow = true;

        snakeSpeed *= 0.9f;

        // if you wanna wait for a few seconds, write code like below.
        yield return new WaitForSeconds(3.0f);  // it will wait 3 seconds

        isSnakeSlow = false;
    }

	IEnumerator SlowerEnemy(int idx) {
		// Shares isSnakeSlow with SlowerSnake, so either coroutine ending clears the flag for
		// both.
		isSnakeSlow = true;
		enemySpeed[idx] *= 0.9f;
       	yield return new WaitForSeconds(3.0f);
        isSnakeSlow = false;
    }
    
    // head wag function
	IEnumerator SnakeHeadWag(Transform head) {
		// Starting at 30 makes the first swing 30° and later swings 60°. The head therefore rocks
		// between about -30° and +30° of its start angle at 100° per second.
		float sum = 30.0f;
		bool isRotatingUp = false;

		while (true) {
			// The wag runs only while the game is over. The next GameBegin sets isGameOver to
			// false, which ends the loop.
			if (isGameOver == false) {
				break;
			}

			if (sum >= 60) {
				isRotatingUp = !isRotatingUp;
				sum = 0.0f;
			}
			if (head != null) {
				if (isRotatingUp == true) {
					head.transform.Rotate(Vector3.forward * 100.0f * Time.deltaTime, Space.World);
				}
				else {
					head.transform.Rotate(Vector3.back * 100.0f * Time.deltaTime, Space.World);
				}
			}
			sum += 100.0f * Time.deltaTime;

			// Yields for one frame, so the rotation is applied once per rendered frame using
			// Time.deltaTime.
			yield return 0;
		}
    }

	IEnumerator DestroyEnemy(int eTag) {
        if(soundEffects == 0) {  // sound mode is on state
            if(Random.Range(0, 2) == 0 ) { audio.PlayOneShot(victory); }
            else { audio.PlayOneShot(tada); }
        }

        // eTag is the slot tag, 1 to 3, so idx is the slot index.
        int idx = eTag - 1;

        // The point is added even when no parent tagged Enemy + eTag is found.
        score++;

		GameObject obj = GameObject.FindGameObjectWithTag("Enemy" + eTag);
		if (obj != null) {
			// Each part is detached first, so destroying the parent does not take all parts with
			// it at once.
			for (int i = 0; i < enemyLength[idx]; i++) {
				if (i == enemyLength[idx] - 1) {
					GameObject.FindGameObjectWithTag("ENEMY_" + eTag + "_TAIL").transform.parent = null;
				}
				else if (i == 0) {
					GameObject.FindGameObjectWithTag("ENEMY_" + eTag + "_HEAD").transform.parent = null;
				}
				else {
					GameObject.FindGameObjectWithTag("ENEMY_" + eTag + "_" + i).transform.parent = null;
				}
			}

			Destroy(obj);
			// The slot is emptied at once, but it still counts, and CreateEnemy refills it only
			// once the staged removal below has zeroed its length.
			enemyObj[idx] = null;

			// Parts are destroyed tail first, one every 0.05 s. An 8-part enemy takes about 0.4 s
			// to vanish.
			for (int i = enemyLength[idx] - 1; i >= 0; i--) {
				if (i == enemyLength[idx] - 1) {
					Destroy(GameObject.FindGameObjectWithTag("ENEMY_" + eTag + "_TAIL"));
				}
				else if (i == 0) {
					Destroy(GameObject.FindGameObjectWithTag("ENEMY_" + eTag + "_HEAD"));
				}
				else {
					Destroy(GameObject.FindGameObjectWithTag("ENEMY_" + eTag + "_" + i));
				}
				yield return new WaitForSeconds(0.05f);
			}

			// Only now does the slot become reusable by CreateEnemy, and enemyCnt drops.
			enemyLength[idx] = 0;
			enemyCnt--;
		}
    }
    
    // game over function
    IEnumerator GameOver(int mode) {  // mode : 2(eat black apple), 6(victory)
        isGameOverShowing = true;
        isGameBegun = false;
		isGameOver = true;
		// Zeroing every speed stops the shared state that the movement scripts read.
		snakeSpeed = 0;  for (int i = 0; i < 3; i++) { enemySpeed[i] = 0; };

        // Mode 6 plays the victory clip. Modes 1 and 2, which Update sends, play loseGame.
        if (mode == 6) {
            if(soundEffects == 0) { audio.PlayOneShot(victory); }
        }
        else {
            if(soundEffects == 0) { audio.PlayOneShot(loseGame); }
        }

        // Mode 1 wags the last spawned enemy's head while it is on the board; any other mode, or
        // mode 1 once that enemy is removed, wags the player's head.
        // Setting z to -0.01 draws the wagging head in front of the other parts.
        if (mode == 1 && enemyHead != null) {
			Vector3 pos = enemyHead.position;
			pos.z = -0.01f;
			enemyHead.position = pos;
            StartCoroutine(SnakeHeadWag(enemyHead));
        }
        else {
			Vector3 pos = snakeHead.position;
			pos.z = -0.01f;
			snakeHead.position = pos;
            StartCoroutine(SnakeHeadWag(snakeHead));
        }

        // show up shiled
        yield return new WaitForSeconds(1.5f);

		// Music that is playing is turned down to 0.3 while the result screen shows. PressGo
		// raises it back to 0.6.
		if (PlayerPrefs.GetInt("BG_Music") == 0) { Camera.main.audio.volume = 0.3f; }
		shiled.SetActive(true);

		resultUI.SetActive(true);
        // The round's score goes into the label named "time".
        GameObject.Find("time").GetComponent<UILabel>().text = score.ToString();

        if (score > bestScore) {
            bestScore = score;
            // The best score is saved under BestScore_C at once, so it persists even if the round
            // is not replayed.
            PlayerPrefs.SetInt("BestScore_C", bestScore);
        }
        GameObject.Find("best").GetComponent<UILabel>().text = bestScore.ToString();

        // Level Icon 
        UISprite levelIcon = GameObject.Find("levelIcon").GetComponent<UISprite>();
        // Thresholds are strict. Example: a score of 65 gives level_3, 64 gives level_2, and 14 or
        // below gives level_0.
        if (score > 214) {      // level 5
            levelIcon.spriteName = "level_5";
        }
        else if (score > 114) {      // level 4
            levelIcon.spriteName = "level_4";
        }
        else if (score > 64) {      // level 3
            levelIcon.spriteName = "level_3";
        }
        else if (score > 34) {      // level 2
            levelIcon.spriteName = "level_2";
        }
        else if(score > 14) {       // level 1
            levelIcon.spriteName = "level_1";
        }
        else {      // level 0
            levelIcon.spriteName = "level_0";
        }
    }

    IEnumerator ClearScreen() {
        // Actually, It deletes all game objects that are on screen to clear the screen.
        GameObject[] objs = (GameObject[])FindObjectsOfType(typeof(GameObject));
        foreach (GameObject item in objs) {
            // Contains is case-sensitive, so both "ENEMY" (parts) and "Enemy" (slot parents) are
            // listed.
            if (item.transform.tag.Contains("SNAKE") ||
                item.transform.tag.Contains("ENEMY") ||
                item.transform.tag.Contains("APPLE") ||
					item.transform.tag.Contains("Enemy"))
            {
                Destroy(item);
            }
        }

        // Destroy takes effect at the end of the frame. The pause lets the old objects go before
        // GameBegin spawns new ones with the same tags.
        yield return new WaitForSeconds(0.3f);

        GameBegin();
    }

    // ======  aux. functions  ======================
    void GameBegin() {
		gameCnt++;
		// The interstitial shows on every third round: the third, sixth and so on, counting the
		// round started from Start.
		if (gameCnt % 3 == 0) {
			Chartboost.CBBinding.showInterstitial(null);
		}

		// All slots are marked free before CreateEnemy(0) picks slot 0.
		for(int i=0;i<3;i++) {
			enemyLength[i] = 0;
			enemyObj[i] = null;
		}

        snakeLength = 0;
        enemyCnt = 0;
        
        score = 0;

        CreateSnake();
        CreateEnemy(0);

        // isGameBegun stays false until PressGo, so Update neither spawns apples nor handles
        // events while the start UI is up.
        isGameOver = false;

        crSnakeTimer = Time.time;

        startUI.SetActive(true);
    }

    void PressBack() {
        // Resets MainGame's shared state before loading the Cover scene.
        MainGame.state = 0;
        Application.LoadLevel("Cover");
    }

		void PressLeaderboard() {
			StartCoroutine(ShowLeaderboard());
		}

    /// <summary>
    /// Only raises the "Under Construction" label that OnGUI draws for two seconds.
    /// </summary>
    IEnumerator ShowLeaderboard() {
		isLeaderboardPressed = true;
		yield return new WaitForSeconds(2.0f);
		isLeaderboardPressed = false;

    }

    void PressReplay() {
        // Hiding the result UI and shield first leaves only the board clearing and restart to
        // ClearScreen.
        resultUI.SetActive(false);
        shiled.SetActive(false);
        StartCoroutine(ClearScreen());
    }

    void PressGo() {
        startUI.SetActive(false);
        if (PlayerPrefs.GetInt("BG_Music") == 0) { Camera.main.audio.volume = 0.6f; }

        // Speeds and spawn timers restart from Go, not from GameBegin. The first apple comes 1.5 s
        // later and the first extra enemy 14 s later.
        snakeSpeed = 1.2f;
        aTimer = Time.time;
        gameTimer = Time.time;
        crSnakeTimer = Time.time;
        vCrSnakeTimer = 14.0f;
        isGameBegun = true; isGameOverShowing = false;
        
    }

}
