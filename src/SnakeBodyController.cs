/*
 * Handles a head touching this segment. The SNAKE_HEAD case is tested first because that tag also
 * contains "HEAD". It makes the player's snake turn, except on the SNAKE_1 segment. Any other head
 * hitting the tail gives state 9, and otherwise state 5 with an enemy index.
 */
using UnityEngine;

public class SnakeBodyController : MonoBehaviour 
{
	void OnTriggerEnter(Collider col)
	{
		if (col.transform.tag.Contains("SNAKE_HEAD"))
		{
			if (this.transform.tag == "SNAKE_1")
			{
				
			}
			else if (this.transform.tag == "SNAKE_2")
			{
				SnakeController.state = 1;		// 몸체1
			}
			else
			{
				SnakeController.state = 1;		// 몸체1
			}
		}
		else if (col.transform.tag.Contains("HEAD"))
		{
			if (this.transform.tag == "SNAKE_TAIL")
			{
				MainGame.state = 9;
				Challenge.aState.Add(9);
			}
			else
			{
				string[] strArr;
				
				strArr = col.transform.tag.Split('_');
				
				int nIdx;
				
				// Index from the tag's second '_' part; for example, 3 gives
				// EnemyControllerC.state 31.
				nIdx = int.Parse(strArr[1].Trim());

				Challenge.aState.Add(5);
				
				MainGame.state = 5;		// 적몸체
				EnemyController.state = 1;
				EnemyControllerC.state = nIdx*10 + 1;
			}
		}		
	}
}
