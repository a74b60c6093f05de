/*
 * When the snake's head touches a Challenge enemy segment, it adds the enemy number times ten plus
 * 6 for a tail, or plus 5 otherwise.
 */
using UnityEngine;

public class EnemyBodyControllerC : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		string[] stringSplit = transform.tag.Split('_');
		int cur = int.Parse(stringSplit[1].Trim());
		if (col.transform.tag == "SNAKE_HEAD") {
			if(transform.tag == "ENEMY_" + cur + "_TAIL") {
				Challenge.aState.Add(cur * 10 + 6);
				MainGame.state = 6;
			} else {
				Challenge.aState.Add(cur * 10 + 5);
				MainGame.state = 15;
			}
		}	
	}
}
