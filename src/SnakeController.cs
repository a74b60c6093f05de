/*
 * Steers the player's snake and moves it in 0.25-unit cells, for MainGame when Cover.gameMode is 0
 * and for Challenge otherwise. Update turns swipes, arrow keys, nearness to a wall and the static
 * state flag into tDir (0 right, 1 left, 2 down, 3 up). LateUpdate starts one step whenever none
 * is running: a head coroutine, then one coroutine per body segment in index order. Each step
 * passes the vacated cell and the old direction down the chain through lastPos and sDir, so
 * segment i moves into the cell that segment i-1 just left.
 */
using UnityEngine;
using System.Collections;

public class SnakeController : MonoBehaviour 
{
	/// <summary>
	/// Screen pixel positions of touch 0 at Began and at Ended; their distance and main axis decide
	/// the swipe.
	/// </summary>
	private Vector2 touchBegin;
	private Vector2 touchEnd;

	/// <summary>
	/// Cell vacated by the last segment moved in this step; each body coroutine swaps in its own
	/// old cell for the next segment.
	/// </summary>
	private Vector2 lastPos;

	/// <summary>
	/// True while a step is animating; the head clears it, and so does segment 2.
	/// </summary>
	private bool isMoving  = false;
	private bool isTouchBeganDetected = false;
	private bool isTouchEndedDetected = false;
	private bool isSwiping = false;

	/// <summary>
	/// Direction relay: sDir carries the previous segment's old direction down the chain, and pDir
	/// holds the current segment's old direction during the swap.
	/// </summary>
	private int sDir = 0;	// supplement direction
	private int pDir = 0;

	private GameObject snakeH;

	/// <summary>
	/// Direction of the next step; it starts as left and goes back to left at game over.
	/// </summary>
	private int tDir = 1;

	/// <summary>
	/// Set to 1 by the collision handlers; Update consumes it and makes one random perpendicular
	/// turn.
	/// </summary>
	public static int state = 0;

	// Use this for initialization
	void Start () 
	{
		snakeH = GameObject.FindGameObjectWithTag("SNAKE_HEAD");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (snakeH == null) snakeH = GameObject.FindGameObjectWithTag("SNAKE_HEAD");
		// The way the head is stepping now; the turns below are refused when they go straight
		// against it.
		int mDir = (Cover.gameMode == 0) ? MainGame.snakeDir[0] : Challenge.snakeDir[0];

		// Input is read only while a game is running, and in MainGame mode only while
		// MainGame.state is 0.
		if ((Challenge.isGameBegun && !Challenge.isGameOver) || (MainGame.isGameBegun && !MainGame.isGameOver && MainGame.state == 0))
		{
			// 터치가 있는가?
			if (Input.touchCount > 0)
			{
				// 아직 터치를 검출하지 않았다면(처음이라면)
				if (!isTouchBeganDetected)
				{
					// 터치 시작을 터치 이벤트에서 검출했다면
					if (Input.GetTouch(0).phase == TouchPhase.Began)
					{
						// 터치 시작을 검출했다는 변수를 활성화
						isTouchBeganDetected = true;
						
						// 터치한 좌표를 저장
						touchBegin = Input.GetTouch(0).position;
					}
				}
				// 아직 터치 end를 검출 못했다면(계산이 안됬다면)
				else if (isTouchBeganDetected && !isTouchEndedDetected)
				{
					// 검출한 터치상태가 touchEnded라면
					if (Input.GetTouch(0).phase == TouchPhase.Ended)
					{
						// 터치한 좌표 보관
						touchEnd = Input.GetTouch(0).position;
										
						// 터치 end가 검출됨
						isTouchEndedDetected = true;
					}
				}
				
				// A swipe counts only after both Began and Ended have been seen on touch 0. The
				// flags stay set until ResetTouchStatus clears them.
				if (isTouchBeganDetected && isTouchEndedDetected)
				{			
					isSwiping = true;
					
					float distance = Vector2.Distance(touchBegin, touchEnd);

					// A swipe of 30 pixels or less is dropped at once. For example, begin
					// (200,100) and end (120,110) give a distance of about 80.6, deltaX 80 and
					// deltaY -10, so the result is left unless the snake is moving right.
					if (distance > 30f)
					{
						// Begin minus end: a positive deltaX means the finger moved left, and a
						// positive deltaY means it moved down.
						float deltaX = touchBegin.x - touchEnd.x;
						float deltaY = touchBegin.y - touchEnd.y;
					
						if (Mathf.Abs(deltaX) > Mathf.Abs(deltaY))
						{
							if (deltaX > 0)
							{
								// A turn that reverses mDir is refused. The head's direction is
								// stored only when a step ends, so two quick turns within one step
								// still can't reverse it.
								if (mDir != 0) tDir = 1;	// 오른쪽 -> 왼쪽
							}
							else
							{
								if (mDir != 1) tDir = 0;	// 왼쪽 -> 오른쪽
							}							
						}
						else
						{
							if (deltaY > 0)
							{
								if (mDir != 3) tDir = 2;	// 위쪽 -> 아래쪽
							}
							else
							{
								if (mDir != 2) tDir = 3;	// 아래쪽 -> 위쪽
							}							
						}
					}
					else
					{
						isTouchBeganDetected = false;
						isTouchEndedDetected = false;
					}
				}
			}
		
			// Near a wall, tDir becomes a perpendicular direction: toward the open side when the
			// head is beyond ±2 on the other axis, otherwise at random. For example, moving up at
			// (2.5, 4.75) gives tDir 1 (left). A perpendicular turn is never a reversal, so no
			// mDir check is needed here.
			if (tDir == 3)
			{	
				if (snakeH.transform.position.y >= 4.7f)
				{
					if (snakeH.transform.position.x > 2)
					{
						tDir = 1;	// head move to left dir
					}
					else if (snakeH.transform.position.x < -2)
					{
						tDir = 0;	// head move to right dir
					}
					else
					{
						// Integer Random.Range excludes its maximum, so this gives 0 or 1, and
						// Range(2, 4) gives 2 or 3.
						tDir = Random.Range(0, 2);	// mov to head right or head left
					}
				}
			}
			else if (tDir == 2)
			{				
				if (snakeH.transform.position.y <= -3.7f)
				{
					if (snakeH.transform.position.x > 2)
					{
						tDir = 1;	// head move to left dir
					}
					else if (snakeH.transform.position.x < -2)
					{
						tDir = 0;	// head move to right dir
					}
					else
					{
						tDir = Random.Range(0, 2);	// mov to head right or head left
					}
				}
			}
			else if (tDir == 0)
			{										
				if (snakeH.transform.position.x >= 2.9f)
				{
					if (snakeH.transform.position.y > 3.8f)
					{
						tDir = 2;	// head move to down
					}
					else if (snakeH.transform.position.y < -2.9f)
					{						
						tDir = 3;	// head move to up
					}
					else
					{
						tDir = Random.Range(2, 4);	// move to head up or head down
					}					
				}
			}
			else if (tDir == 1)
			{
				if (snakeH.transform.position.x <= -2.9f)
				{
					if (snakeH.transform.position.y > 3.8f)
					{
						tDir = 2;	// head move to down
					}
					else if (snakeH.transform.position.y < -2.9f)
					{						
						tDir = 3;	// head move to up
					}
					else
					{
						tDir = Random.Range(2, 4);	// move to head up or head down
					}									
				}
			}
		}

		// Arrow keys follow the same no-reversal rule as swipes; the else-if chain accepts one key
		// per frame.
		if ((Challenge.isGameBegun && !Challenge.isGameOver) || (MainGame.isGameBegun && !MainGame.isGameOver && MainGame.state == 0))
		{
			if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				if (mDir != 1) tDir = 0;
			}
			else if (Input.GetKeyDown(KeyCode.LeftArrow))
			{		
				if (mDir != 0) tDir = 1;
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow))
			{		
				if (mDir != 3) tDir = 2;
			}
			else if (Input.GetKeyDown(KeyCode.UpArrow))
			{		
				if (mDir != 2) tDir = 3;
			}
						
			// The wall check repeats after the key check, so a key pressed toward a wall is
			// redirected in the same frame. Its limits of 4.6 and ±2.8 are tighter than the 4.7
			// and ±2.9 above, so this copy triggers first.
			if (tDir == 3)
			{	
				if (snakeH.transform.position.y >= 4.6f)
				{
					if (snakeH.transform.position.x > 2)
					{
						tDir = 1;	// head move to left dir
					}
					else if (snakeH.transform.position.x < -2)
					{
						tDir = 0;	// head move to right dir
					}
					else
					{
						tDir = Random.Range(0, 2);	// mov to head right or head left
					}
				}
			}
			else if (tDir == 2)
			{				
				if (snakeH.transform.position.y <= -3.7f)
				{
					if (snakeH.transform.position.x > 2)
					{
						tDir = 1;	// head move to left dir
					}
					else if (snakeH.transform.position.x < -2)
					{
						tDir = 0;	// head move to right dir
					}
					else
					{
						tDir = Random.Range(0, 2);	// mov to head right or head left
					}
				}
			}
			else if (tDir == 0)
			{										
				if (snakeH.transform.position.x >= 2.8f)
				{
					if (snakeH.transform.position.y > 3.8f)
					{
						tDir = 2;	// head move to down
					}
					else if (snakeH.transform.position.y < -2.9f)
					{						
						tDir = 3;	// head move to up
					}
					else
					{
						tDir = Random.Range(2, 4);	// move to head up or head down
					}					
				}
			}
			else if (tDir == 1)
			{
				if (snakeH.transform.position.x <= -2.8f)
				{
					if (snakeH.transform.position.y > 3.8f)
					{
						tDir = 2;	// head move to down
					}
					else if (snakeH.transform.position.y < -2.9f)
					{						
						tDir = 3;	// head move to up
					}
					else
					{
						tDir = Random.Range(2, 4);	// move to head up or head down
					}									
				}
			}
		}

		// Clearing state before turning makes each collision signal produce exactly one turn.
		if (state == 1)
		{
			state = 0;

			SnakeChangeDirection();
		}

		// At game over, the step coroutines started by name are stopped, isMoving is cleared so
		// the next game can start a step, and tDir goes back to left.
		if ((Cover.gameMode == 1 && Challenge.isGameOver) || (Cover.gameMode == 0 && MainGame.isGameOver))
		{
			StopCoroutine("SnakeHeadMove");
			StopCoroutine("SnakeBodyMove");
			isMoving = false;
			tDir = 1;
		}
	}

	/// <summary>
	/// Runs after every Update, so each step uses that frame's final tDir.
	/// </summary>
	void LateUpdate()
	{
		if (Cover.gameMode == 0)
		{
			if (MainGame.isGameBegun && !MainGame.isGameOver && !isMoving)
			{
				SnakeMove();
			}
			
			if (isSwiping)
			{
				// The touch flags clear 0.1 s later; the reset clears isSwiping as it starts, so
				// one swipe starts one reset.
				StartCoroutine(ResetTouchStatus());
			}		
		}
		else
		{
			if (Challenge.isGameBegun && !Challenge.isGameOver && !isMoving)
			{
				SnakeMoveCh();
			}
			
			if (isSwiping)
			{
				StartCoroutine(ResetTouchStatus());
			}					
		}
	}

	/// <summary>
	/// After the 0.1 s wait, both touch flags are cleared so Update can detect the next Began.
	/// </summary>
	private IEnumerator ResetTouchStatus()
	{
		isSwiping = false;
		yield return new WaitForSeconds(0.1f);
		
		isTouchBeganDetected = false;
		isTouchEndedDetected = false;
		isSwiping = false;
	}

	/// <summary>
	/// StartCoroutine runs each coroutine up to its first yield before returning. So the head sets
	/// lastPos and sDir before segment 1 reads them, and each segment hands them to the next in
	/// index order; reordering these calls breaks the relay. With a length of 1, only the head
	/// moves.
	/// </summary>
	private void SnakeMove()
	{
		isMoving = true;

		StartCoroutine("SnakeHeadMove");

		int length = MainGame.snakeLength;

		for (int i=1; i<length; i++)
		{
			StartCoroutine("SnakeBodyMove", i);
		}
	}

	private void SnakeMoveCh()
	{
		isMoving = true;

		StartCoroutine("SnakeHeadMoveCh");

		int length = Challenge.snakeLength;

		for (int i=1; i<length; i++)
		{
			StartCoroutine("SnakeBodyMoveCh", i);
		}
	}

	/// <summary>
	/// The new cell goes into snakePos[0] immediately, and the old cell and old direction go to
	/// lastPos and sDir for segment 1. The head object then slides there frame by frame.
	/// </summary>
	private IEnumerator SnakeHeadMove()
	{
		Vector3 dir = Vector3.zero;

		snakeH = GameObject.FindGameObjectWithTag("SNAKE_HEAD");

		// head
		lastPos = MainGame.snakePos[0];
		Vector2 destPos = MainGame.snakePos[0];

		if (tDir == 0)
		{
			// The rotation faces the head along its heading: 0° right, 180° left, 270° down, 90°
			// up.
			snakeH.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			dir.x = 1;
			destPos.x += 0.25f;
		}
		else if (tDir == 1)
		{
			snakeH.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
			dir.x = -1;
			destPos.x -= 0.25f;
		}
		else if (tDir == 2)
		{
			snakeH.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 270f));
			dir.y = -1;
			destPos.y -= 0.25f;
		}
		else if (tDir == 3)
		{
			snakeH.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
			dir.y = 1;
			destPos.y += 0.25f;
		}

		sDir = MainGame.snakeDir[0];

		MainGame.snakePos[0] = destPos;

		float sum = 0f;

		while (true)
		{
			if (MainGame.isGameOver) break;
			
			// Moves speed × deltaTime per frame until 0.25 is covered. For example, speed 2.5 at
			// 0.02 s per frame takes about five frames. The snap below removes the last frame's
			// overshoot, and still places the head if game over broke the loop early.
			if (sum >= 0.25f) break;

			snakeH.transform.Translate(dir * MainGame.snakeSpeed * Time.deltaTime, Space.World);
			sum += MainGame.snakeSpeed * Time.deltaTime;

			yield return 0;
		}

		snakeH.transform.position = new Vector3(destPos.x, destPos.y, 0f);

		// Stored only now, so mDir keeps the old heading for the whole step.
		MainGame.snakeDir[0] = tDir;

		isMoving = false;
	}

	/// <summary>
	/// Moves segment idx into lastPos, the cell segment idx-1 just vacated. The last index is
	/// looked up by the SNAKE_TAIL tag and the others by SNAKE_ plus the index.
	/// </summary>
	private IEnumerator SnakeBodyMove(int idx)
	{
		Vector3 dir = Vector3.zero;
		GameObject snakeP;

		if (idx == (MainGame.snakeLength-1))
		{
			snakeP = GameObject.FindGameObjectWithTag("SNAKE_TAIL");
		}
		else
		{
			snakeP = GameObject.FindGameObjectWithTag("SNAKE_" + idx);
		}

		Vector2 startPos = MainGame.snakePos[idx];
		Vector2 endPos = lastPos;

		// Cells differ on one axis only, so an equal x means a vertical move. For example, from
		// (1.0, 0.5) to (1.25, 0.5) x differs and the start is smaller, so dir.x is 1.
		if (startPos.x == endPos.x)
		{
			if (startPos.y > endPos.y) dir.y = -1;
			else dir.y = 1;
		}
		else
		{
			if (startPos.x > endPos.x) dir.x = -1;
			else dir.x = 1;
		}

		// This segment takes the previous segment's old direction, and its own old direction stays
		// in sDir for the next segment.
		pDir = MainGame.snakeDir[idx];

		MainGame.snakeDir[idx] = sDir;

		sDir = pDir;

		Vector2 savePos = MainGame.snakePos[idx];
		MainGame.snakePos[idx] = lastPos;
		lastPos = savePos;

		float sum = 0f;

		while (true)
		{
			if (MainGame.isGameOver) break;
			if (sum >= 0.25f) break;
			// Without an object, the animation stops, but snakePos and snakeDir have already been
			// updated.
			if (snakeP == null) break;

			snakeP.transform.Translate(dir * MainGame.snakeSpeed * Time.deltaTime, Space.World);
			sum += MainGame.snakeSpeed * Time.deltaTime;

			yield return 0;
		}

		if (snakeP != null) 
			snakeP.transform.position 
						= new Vector3(MainGame.snakePos[idx].x, MainGame.snakePos[idx].y, 0);

		if (idx == 2)
		{
			isMoving = false;
		}
	}

	/// <summary>
	/// The same step as SnakeHeadMove, using Challenge's positions, directions and speed.
	/// </summary>
	private IEnumerator SnakeHeadMoveCh()
	{
		Vector3 dir = Vector3.zero;

		snakeH = GameObject.FindGameObjectWithTag("SNAKE_HEAD");

		// head
		lastPos = Challenge.snakePos[0];
		Vector2 destPos = Challenge.snakePos[0];

		if (tDir == 0)
		{
			snakeH.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			dir.x = 1;
			destPos.x += 0.25f;
		}
		else if (tDir == 1)
		{
			snakeH.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
			dir.x = -1;
			destPos.x -= 0.25f;
		}
		else if (tDir == 2)
		{
			snakeH.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 270f));
			dir.y = -1;
			destPos.y -= 0.25f;
		}
		else if (tDir == 3)
		{
			snakeH.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
			dir.y = 1;
			destPos.y += 0.25f;
		}

		sDir = Challenge.snakeDir[0];

		Challenge.snakePos[0] = destPos;

		float sum = 0f;

		while (true)
		{
			if (Challenge.isGameOver) break;
			
			if (sum >= 0.25f) break;

			snakeH.transform.Translate(dir * Challenge.snakeSpeed * Time.deltaTime, Space.World);
			sum += Challenge.snakeSpeed * Time.deltaTime;

			yield return 0;
		}

		snakeH.transform.position = new Vector3(destPos.x, destPos.y, 0f);

		Challenge.snakeDir[0] = tDir;

		isMoving = false;
	}

	/// <summary>
	/// The same step as SnakeBodyMove, using Challenge's arrays and length.
	/// </summary>
	private IEnumerator SnakeBodyMoveCh(int idx)
	{
		Vector3 dir = Vector3.zero;
		GameObject snakeP;

		if (idx == (Challenge.snakeLength-1))
		{
			snakeP = GameObject.FindGameObjectWithTag("SNAKE_TAIL");
		}
		else
		{
			snakeP = GameObject.FindGameObjectWithTag("SNAKE_" + idx);
		}

		Vector2 startPos = Challenge.snakePos[idx];
		Vector2 endPos = lastPos;

		if (startPos.x == endPos.x)
		{
			if (startPos.y > endPos.y) dir.y = -1;
			else dir.y = 1;
		}
		else
		{
			if (startPos.x > endPos.x) dir.x = -1;
			else dir.x = 1;
		}

		pDir = Challenge.snakeDir[idx];

		Challenge.snakeDir[idx] = sDir;

		sDir = pDir;

		Vector2 savePos = Challenge.snakePos[idx];
		Challenge.snakePos[idx] = lastPos;
		lastPos = savePos;

		float sum = 0f;		

		while (true)
		{
			if (Challenge.isGameOver) break;
			if (sum >= 0.25f) break;
			if (snakeP == null) break;

			snakeP.transform.Translate(dir * Challenge.snakeSpeed * Time.deltaTime, Space.World);
			sum += Challenge.snakeSpeed * Time.deltaTime;

			yield return 0;
		}

		if (snakeP != null) 
			snakeP.transform.position = new Vector3(Challenge.snakePos[idx].x, Challenge.snakePos[idx].y, 0);

		if (idx == 2)
		{
			isMoving = false;
		}
	}

	/// <summary>
	/// Turns perpendicular at random: a horizontal heading becomes up or down and a vertical one
	/// left or right, so the turn is never a reversal.
	/// </summary>
	void SnakeChangeDirection()
	{
		if (tDir == 0 || tDir == 1)
		{
			tDir = Random.Range(2, 4);	// 위/아래			
		}
		else
		{
			tDir = Random.Range(0, 2);	// 왼쪽/오른쪽
		}
	}
}
