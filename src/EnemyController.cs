/*
 * Drives the enemy snake of MainGame on a 0.25-unit grid. Update chooses tDir (0 right, 1 left, 2
 * down, 3 up). Within 3.6 units it chases the snake's tail, and otherwise it turns at random every
 * seven seconds. It also turns near the field edges, and when the static state is 1. LateUpdate
 * starts a new step once the last one has finished: SnakeHeadMove moves the head, and each
 * SnakeBodyMove moves a segment into the cell the piece ahead just left. The pieces pass those
 * cells along through lastPos and MainGame.enemyPos.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : MonoBehaviour {

	/// <summary>
	/// The head and body triggers set this to 1, and Update resets it to 0 before turning, so each
	/// hit gives one turn.
	/// </summary>
	public static int state = 0;
	public static float noFindTimer;
	
	/// <summary>
	/// This is the cell just vacated by the piece ahead. The head writes it, and each segment swaps
	/// in its own old cell for the next one.
	/// </summary>
	Vector2 lastPos;
	bool isChecking = false;
	/// <summary>
	/// True from the start of a step until the last segment finishes, so LateUpdate never overlaps
	/// steps.
	/// </summary>
	bool isMoving = false;
	int tDir = 0;
	GameObject enemyHead;
	/// <summary>
	/// This is the length when the step began. Checking it alongside the current length still
	/// clears isMoving if enemyLength changes during a step.
	/// </summary>
	int oldLength;
	int pDir;

	void Start()
	{
		enemyHead = GameObject.FindGameObjectWithTag("ENEMY_1_HEAD");
	}
	
	void Update()
	{
		if(enemyHead == null) {
			enemyHead = GameObject.FindGameObjectWithTag("ENEMY_1_HEAD");
		}
		
		if (MainGame.isGameBegun && !MainGame.isGameOver) {
			float distance = GetDistance();
			
			if (distance < 3.6f) {
				if (!isChecking) {
					FindSnakeTail();
				}
			} else {
				if ((Time.time - noFindTimer) > 7.0f) {
					StartCoroutine(EnemyChangeDirection());
					noFindTimer = Time.time;
				}
			}
			
			// These edge turns run after the chase and override it. Going up, the enemy turns at y
			// 4.6, and going down at y -3.7. It picks right when x < -2, left when x > 2, and
			// either at random in between. Going sideways it turns at x ±2.8. Example: heading
			// right at (2.8, 4.0), y > 3.8 gives tDir 2, down.
			if (tDir == 3) {
				if (enemyHead.transform.position.y >= 4.6f) {
					if (enemyHead.transform.position.x > 2.0f) {
						tDir = 1;
					} else if (enemyHead.transform.position.x < -2.0f) {
						tDir = 0;
					} else {
						tDir = Random.Range(0, 2);
					}	
				}
			} else if (tDir == 2) {
				if (enemyHead.transform.position.y <= -3.7f) {
					if (enemyHead.transform.position.x > 2.0f) {
						tDir = 1;
					} else if (enemyHead.transform.position.x < -2.0f) {
						tDir = 0;
					} else {
						tDir = Random.Range(0, 2);
					}	
				}
			} else if (tDir == 0) {
				if (enemyHead.transform.position.x >= 2.8f) {
					if (enemyHead.transform.position.y > 3.8f) {
						tDir = 2;
					} else if (enemyHead.transform.position.y < -2.9f) {
						tDir = 3;
					} else {
						tDir = Random.Range(2, 4);
					}	
				}
			} else if (tDir == 1) {
				if (enemyHead.transform.position.x <= -2.8f) {
					if (enemyHead.transform.position.y > 3.8f) {
						tDir = 2;
					} else if (enemyHead.transform.position.y < -2.9f) {
						tDir = 3;
					} else {
						tDir = Random.Range(2, 4);
					}	
				}
			}
		}
		
		if (state == 1) {
			state = 0;
			StartCoroutine(EnemyChangeDirection());
		}
		// StopCoroutine by name only stops coroutines started by name, as SnakeMove starts them.
		if (MainGame.isGameOver) {
			StopCoroutine ("SnakeHeadMove");
			StopCoroutine ("SnakeBodyMove");
			isMoving = false;
			tDir = 0;
		}
	}
	
	void LateUpdate()
	{
		if (MainGame.isGameBegun) {
			if (!isMoving) {
				SnakeMove();
			}
			// Keeps the enemy at 90% or more of the snake's speed; snakeSpeed 4 lifts enemySpeed
			// to 3.6.
			if (MainGame.enemySpeed < MainGame.snakeSpeed * 0.9f) {
			MainGame.enemySpeed = MainGame.snakeSpeed * 0.9f;
			}
		}
	}
	
	/// <summary>
	/// It steers along the axis with the larger gap to the tail, but never reverses. Example: head
	/// (1,0) and tail (-2,1) give rPos 3 and dPos -1, so it picks left unless already moving right.
	/// </summary>
	void FindSnakeTail()
	{
		isChecking = true;
		// 각 방향의 Distance 
		Vector3 hPos = enemyHead.transform.position;
		GameObject sp = GameObject.FindGameObjectWithTag("SNAKE_TAIL");
		Vector3 sPos = sp.transform.position;
		float rPos = hPos.x - sPos.x;		// 우측방향
		float dPos = hPos.y - sPos.y;		// 아래방향
		
		//가장 가까운 방향을 찾는 알고리즘
		if (Mathf.Abs(rPos) > Mathf.Abs(dPos)) {
			if (rPos > 0) {
				if(tDir != 0)
				tDir = 1;
			} else{
				if(tDir != 1)
				tDir = 0;
			}
		} else {
			if (dPos > 0) {
				if (tDir != 3)
				tDir = 2;
			} else {
				if (tDir != 2)
				tDir = 3;
			}
		}
		isChecking = false;
	}

	void SnakeMove()
	{
		// StartCoroutine runs each coroutine to its first yield before returning. So the head sets
		// lastPos before segment 1 reads it, and segments then swap in index order.
		isMoving = true;
		StartCoroutine("SnakeHeadMove");
		oldLength = MainGame.enemyLength;
		for(int i = 1; i < MainGame.enemyLength; i++) {
			StartCoroutine("SnakeBodyMove", i);
		}
	}
	
	IEnumerator SnakeHeadMove()
	{
		Vector3 dir = Vector3.zero;
		enemyHead = GameObject.FindGameObjectWithTag("ENEMY_1_HEAD");
		// The head's old cell becomes lastPos. Its new cell is stored before the visual move, so
		// later segments see the updated chain.
		lastPos = MainGame.enemyPos[0];
		Vector2 destPos = MainGame.enemyPos[0];
		if (tDir == 0) {
			enemyHead.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
			dir.x += 1;
			destPos.x += 0.25f;
		} else if (tDir == 1) {
			enemyHead.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
			dir.x -= 1;
			destPos.x -= 0.25f;
		} else if (tDir == 2) {
			enemyHead.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270));
			dir.y -= 1;
			destPos.y -= 0.25f;
		} else if (tDir == 3) {
			enemyHead.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
			dir.y += 1;
			destPos.y += 0.25f;
		}

		MainGame.enemyPos[0] = destPos;
		float sum = 0;
		// Moving 0.25 units at speed 2 and 60 fps takes about 8 frames, and then the head snaps to
		// destPos to drop any overshoot.
		while (true) {
			if (MainGame.isGameOver) break;
			if (sum >= 0.25f) break;
			
			enemyHead.transform.Translate(dir * MainGame.enemySpeed * Time.deltaTime, Space.World);
			sum += MainGame.enemySpeed * Time.deltaTime;
			yield return 0;
		}
		enemyHead.transform.position = new Vector3(destPos.x, destPos.y, 0);
		MainGame.enemyDir[0] = tDir;
	}

	IEnumerator SnakeBodyMove(int idx) {
		Vector3 dir = Vector3.zero;
		
		GameObject snakeP;
		if(idx == MainGame.enemyLength - 1) {
			snakeP = GameObject.FindGameObjectWithTag("ENEMY_1_TAIL");
		} else {
			snakeP = GameObject.FindGameObjectWithTag("ENEMY_1_" + idx);
		}
		// Equal x means the cell ahead is vertical from this one; otherwise the move is
		// horizontal, toward lastPos.
		if(MainGame.enemyPos[idx].x == lastPos.x) {
			if(MainGame.enemyPos[idx].y > lastPos.y) {
				dir.y -= 1;
			} else {
				dir.y += 1;
			}
		} else if (MainGame.enemyPos[idx].x > lastPos.x) {
			dir.x -= 1;
		} else {
			dir.x += 1;
		}
		
		// The segment claims the cell the piece ahead left and passes its own old cell down the
		// chain.
		Vector2 savePos = MainGame.enemyPos[idx];
		MainGame.enemyPos[idx] = lastPos;
		lastPos = savePos;
		float sum = 0;
		while (true) {
			if (MainGame.isGameOver) break;
			if (sum >= 0.25f) break;		
			if(snakeP == null) break;
			
			snakeP.transform.Translate(dir * MainGame.enemySpeed * Time.deltaTime);
			sum += MainGame.enemySpeed * Time.deltaTime;
			yield return 0;
		}
		if(snakeP != null) {
			snakeP.transform.position = new Vector3(MainGame.enemyPos[idx].x, MainGame.enemyPos[idx].y, 0);
		}
		if(idx == oldLength - 1 || idx == MainGame.enemyLength - 1) {
			isMoving = false;
		}
	}

	/// <summary>
	/// This turn is perpendicular: a horizontal heading becomes up or down, and a vertical heading
	/// becomes right or left.
	/// </summary>
	IEnumerator EnemyChangeDirection() {
		if (tDir == 0 || tDir == 1) {
			tDir = Random.Range(2, 4);
		} else {
			tDir = Random.Range(0, 2);
		}
		yield return new WaitForSeconds(0.3f);
	}
	
	float GetDistance()
	{
		// 각 방향의 Distance 
		Vector3 hPos = enemyHead.transform.position;
		// This needs an object tagged SNAKE_TAIL; FindGameObjectWithTag returns null when there is
		// none.
		GameObject sp = GameObject.FindGameObjectWithTag("SNAKE_TAIL");
		Vector3 sPos = sp.transform.position;
		return Vector3.Distance(hPos, sPos);
	}
}
