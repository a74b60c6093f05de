/*
 * Any head touching a Challenge enemy's head queues that enemy's turn as its number times ten plus
 * one, and also sets EnemyController.state.
 */
using UnityEngine;

public class EnemyHeadControllerC : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		if (col.transform.tag.Contains("HEAD")) {
			string[] stringSplit = transform.tag.Split('_');
			int cur = int.Parse(stringSplit[1].Trim());
			EnemyControllerC.state = cur * 10 + 1;
			EnemyController.state = 1;
		}
	}
}
