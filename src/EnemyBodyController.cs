/*
 * Enemy segment trigger: a head hitting a non-ENEMY_1 segment makes EnemyController turn; the
 * snake's head sets game states.
 */
using UnityEngine;

public class EnemyBodyController : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		if(col.transform.tag.Contains("ENEMY_1_HEAD")) {
			if (transform.tag == "ENEMY_1") {
			} else if (transform.tag == "ENEMY_2") {
				EnemyController.state = 1;
			} else {
				EnemyController.state = 1;
			}
		} else if (col.transform.tag.Contains("SNAKE_HEAD")) {
			if(transform.tag == "ENEMY_1_TAIL") {
				MainGame.state = 6;
			} else {
				MainGame.state = 17;
				SnakeController.state = 1;
			}
		}
	}
}
