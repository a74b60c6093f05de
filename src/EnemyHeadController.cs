/*
 * When the snake's head touches this head, EnemyController is told to turn.
 */
using UnityEngine;

public class EnemyHeadController : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		if (col.transform.tag.Contains("SNAKE_HEAD")) {
			EnemyController.state = 1;
		}
	}
}
