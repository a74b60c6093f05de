/*
 * Drives each enemy of the Challenge scene, one instance per enemy. The last character of the
 * object's tag gives the enemy number, and number minus 1 selects its slot in tDir, enemyHead and
 * the Challenge arrays. Each frame it chases the snake's tail when within 2.8 units or on a
 * 1-in-90 roll. When slower than 70% of the snake it runs away instead. Edge turns work as in
 * EnemyController, and the enemy also turns when the shared state carries its number. LateUpdate
 * starts grid steps of head and body coroutines that pass cells through lastPos.
 */
using UnityEngine;
using System.Collections;

public class EnemyControllerC : MonoBehaviour {

	/// <summary>
	/// EnemyHeadControllerC writes the enemy number times ten plus one here, and 0 means no turn is
	/// pending.
	/// </summary>
	public static int state = 0;
	
	Vector2 lastPos;
	bool isChecking = false;
	bool isMoving = false;
	/// <summary>
	/// While EnemyRunAway runs, for 1.2 s, no new chase or escape starts.
	/// </summary>
	bool isRunning = false;
	int[] tDir = new int[3];
	int oldLength;
	int pDir;
	GameObject[] enemyHead = new GameObject[3];
	
	void Start()
	{
	}

	void Update()
	{
		int pTag = 0, idx = 0;
		if(gameObject.transform != null) {
			// Only the last character of the tag is read: ENEMY_3 gives pTag 3 and idx 2.
			pTag = int.Parse(transform.tag.Substring(transform.tag.Length - 1, 1));
			idx = pTag - 1;
		}
		
		if (Challenge.isGameBegun && !Challenge.isGameOver) {
			
			if(gameObject.transform == null) return;
			
			enemyHead[idx] = GameObject.FindGameObjectWithTag("ENEMY_" + pTag + "_HEAD");
			bool isNear = IsTailNear(idx);
			
			// Random.Range(0, 90) gives 0 to 89, so this roll fires about once every 90 frames.
			if(isNear || Random.Range(0, 90) == 9) {
				if (!isChecking && !isRunning) {
					FindSnakeTail(idx);
					// Example: snakeSpeed 5 and enemySpeed 3, which is below 3.5, start an escape.
					// Its first turn replaces the chase direction just chosen.
					if (Challenge.enemySpeed[idx] < Challenge.snakeSpeed * 0.7f && !isRunning) {
						StartCoroutine(EnemyRunAway(idx));
					}
				}
			}
			
			
			// The same edge limits as EnemyController apply here, checked after the chase so they
			// take priority near the borders.
			if (tDir[idx] == 3) {
				if (enemyHead[idx].transform.position.y >= 4.6f) {
					if (enemyHead[idx].transform.position.x > 2.0f) {
						tDir[idx] = 1;
					} else if (enemyHead[idx].transform.position.x < -2.0f) {
						tDir[idx] = 0;
					} else {
						tDir[idx] = Random.Range(0, 2);
					}	
				}
			} else if (tDir[idx] == 2) {
				if (enemyHead[idx].transform.position.y <= -3.7f) {
					if (enemyHead[idx].transform.position.x > 2.0f) {
						tDir[idx] = 1;
					} else if (enemyHead[idx].transform.position.x < -2.0f) {
						tDir[idx] = 0;
					} else {
						tDir[idx] = Random.Range(0, 2);
					}	
				}
			} else if (tDir[idx] == 0) {
				if (enemyHead[idx].transform.position.x >= 2.8f) {
					if (enemyHead[idx].transform.position.y > 3.8f) {
						tDir[idx] = 2;
					} else if (enemyHead[idx].transform.position.y < -2.9f) {
						tDir[idx] = 3;
					} else {
						tDir[idx] = Random.Range(2, 4);
					}	
				}
			} else if (tDir[idx] == 1) {
				if (enemyHead[idx].transform.position.x <= -2.8f) {
					if (enemyHead[idx].transform.position.y > 3.8f) {
						tDir[idx] = 2;
					} else if (enemyHead[idx].transform.position.y < -2.9f) {
						tDir[idx] = 3;
					} else {
						tDir[idx] = Random.Range(2, 4);
					}	
				}
			}
			
			// State encodes enemy number times 10 plus 1, set by EnemyHeadControllerC; it is
			// shared by every instance, so each one takes only its own enemy's.
			if (state / 10 == pTag) {
				StartCoroutine(EnemyChangeDirection(state));
				state = 0;
			}
		}
		
		if (Challenge.isGameOver) {
			// Only the head step is started by name, so only it can be stopped this way; body
			// steps end themselves when they see isGameOver.
			StopCoroutine ("EnemyHeadMove");
		}
	}
	
	void LateUpdate()
	{
		if (Challenge.isGameBegun && !isMoving) {
			int pTag = int.Parse(transform.tag.Substring(transform.tag.Length - 1, 1));
			EnemyMove(pTag);
		}
	}
	
	/// <summary>
	/// The enemy makes two perpendicular turns 0.4 s apart, then waits 0.8 s before clearing
	/// isRunning. Example: moving right it turns up or down, then left or right.
	/// </summary>
	IEnumerator EnemyRunAway(int idx)
	{
		isRunning = true;
		if (tDir[idx] == 0 || tDir[idx] == 1) {
			tDir[idx] = Random.Range(2, 4);
		} else {
			tDir[idx] = Random.Range(0, 2);
		}
		yield return new WaitForSeconds(0.4f);
		if (tDir[idx] == 0 || tDir[idx] == 1) {
			tDir[idx] = Random.Range(2, 4);
		} else {
			tDir[idx] = Random.Range(0, 2);
		}
		yield return new WaitForSeconds(0.8f);
		isRunning = false;
	}
	
	/// <summary>
	/// This uses the same never-reverse chase rule as EnemyController, applied to this enemy's
	/// slot.
	/// </summary>
	void FindSnakeTail(int idx)
	{
		isChecking = true;
		// 각 방향의 Distance 
		Vector3 hPos = enemyHead[idx].transform.position;
		GameObject sp = GameObject.FindGameObjectWithTag("SNAKE_TAIL");
		Vector3 sPos = sp.transform.position;
		float rPos = hPos.x - sPos.x;		// 우측방향
		float dPos = hPos.y - sPos.y;		// 아래방향
		
		//가장 가까운 방향을 찾는 알고리즘
		if (Mathf.Abs(rPos) > Mathf.Abs(dPos)) {
			if (rPos > 0) {
				if(tDir[idx] != 0)
				tDir[idx] = 1;
			} else{
				if(tDir[idx] != 1)
				tDir[idx] = 0;
			}
		} else {
			if (dPos > 0) {
				if (tDir[idx] != 3)
				tDir[idx] = 2;
			} else {
				if (tDir[idx] != 2)
				tDir[idx] = 3;
			}
		}
		isChecking = false;
	}
	
	void EnemyMove(int pTag)
	{
		isMoving = true;
		// The head is started by name with its single argument so Update can stop it. Body steps
		// take two arguments and are started directly.
		StartCoroutine("EnemyHeadMove", pTag);
		oldLength = Challenge.enemyLength[pTag - 1];
		for(int i = 1; i < Challenge.enemyLength[pTag - 1]; i++) {
			StartCoroutine(EnemyBodyMove(i, pTag));
		}
	}
	
	IEnumerator EnemyHeadMove(int pTag)
	{
		int idx = pTag - 1;
		Vector3 dir = Vector3.zero;
		enemyHead[idx] = GameObject.FindGameObjectWithTag("ENEMY_" + pTag + "_HEAD");
		// The head records its old cell first, so body steps started after it in EnemyMove read it
		// as the cell to move into.
		lastPos = Challenge.enemyPos[idx, 0];
		Vector2 destPos = Challenge.enemyPos[idx, 0];
		if (tDir[idx] == 0) {
			enemyHead[idx].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
			dir.x += 1f;
			destPos.x += 0.25f;
		} else if (tDir[idx] == 1) {
			enemyHead[idx].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
			dir.x -= 1f;
			destPos.x -= 0.25f;
		} else if (tDir[idx] == 2) {
			enemyHead[idx].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270));
			dir.y -= 1f;
			destPos.y -= 0.25f;
		} else if (tDir[idx] == 3) {
			enemyHead[idx].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
			dir.y += 1f;
			destPos.y += 0.25f;
		}
		
		Challenge.enemyPos[idx, 0] = destPos;
		float sum = 0;
		while (true) {
			if (Challenge.isGameOver) break;
			if (sum >= 0.25f) break;
			
			enemyHead[idx].transform.Translate(dir * Challenge.enemySpeed[idx] * Time.deltaTime, Space.World);
			sum += Challenge.enemySpeed[idx] * Time.deltaTime;
			yield return 0;
		}
		enemyHead[idx].transform.position = new Vector3(destPos.x, destPos.y, 0);
		Challenge.enemyDir[idx, 0] = tDir[idx];
	}
	
	IEnumerator EnemyBodyMove(int epIdx, int pTag)
	{
		int idx = pTag - 1;
		Vector3 dir = Vector3.zero;
		GameObject snakeP;
		if (epIdx == Challenge.enemyLength[idx] - 1) {
			snakeP = GameObject.FindGameObjectWithTag("ENEMY_" + pTag + "_TAIL");
		} else {
			snakeP = GameObject.FindGameObjectWithTag("ENEMY_" + pTag + "_" + epIdx);
		}
		if (Challenge.enemyPos[idx, epIdx].x == lastPos.x) {
			if (Challenge.enemyPos[idx, epIdx].y > lastPos.y) {
				dir.y -= 1;
			} else {
				dir.y += 1;
			}
		} else if (Challenge.enemyPos[idx, epIdx].x > lastPos.x) {
			dir.x -= 1;
		} else {
			dir.x += 1;
		}
		
		// The segment takes the vacated cell and hands its own old cell to the next segment.
		Vector2 savePos = Challenge.enemyPos[idx, epIdx];
		Challenge.enemyPos[idx, epIdx] = lastPos;
		lastPos = savePos;
		float sum = 0;
		while (true) {
			if (Challenge.isGameOver) break;
			if (sum >= 0.25f) break;
			if (snakeP == null) break;
			
			snakeP.transform.Translate(dir * Challenge.enemySpeed[idx] * Time.deltaTime);
			sum += Challenge.enemySpeed[idx] * Time.deltaTime;
			yield return 0;
		}
		if (snakeP != null) {
			snakeP.transform.position = new Vector3(Challenge.enemyPos[idx, epIdx].x, Challenge.enemyPos[idx, epIdx].y, 0);
		}
		if (epIdx == oldLength - 1 || epIdx == Challenge.enemyLength[idx] - 1) {
			isMoving = false;
		}
	}
	
	/// <summary>
	/// The enemy is decoded from state: 21 gives pIdx 1. isChecking stays set for 0.4 s so
	/// FindSnakeTail cannot undo the turn.
	/// </summary>
	IEnumerator EnemyChangeDirection(int state)
	{
		isChecking = true;
		int pIdx = state / 10 - 1;
		if (tDir[pIdx] == 0 || tDir[pIdx] == 1) {
			tDir[pIdx] = Random.Range(2, 4);
		} else {
			tDir[pIdx] = Random.Range(0, 2);
		}
		yield return new WaitForSeconds(0.4f);
		isChecking = false;
	}
	
	bool IsTailNear(int idx)
	{
		// 각 방향의 Distance 
		Vector3 hPos = enemyHead[idx].transform.position;
		GameObject sp = GameObject.FindGameObjectWithTag("SNAKE_TAIL");
		Vector3 sPos = sp.transform.position;
		
		float dis = Vector3.Distance(hPos, sPos);
		// Exactly 2.8 units still counts as near.
		if (dis > 2.8f) {
			return false;
		} else {
			return true;
		}
	}
}
