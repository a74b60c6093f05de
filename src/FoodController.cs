/*
 * Turns contact between a snake head and an apple into an event code for the main game loop. The
 * player head yields codes 1 to 4. Any other head adds ten times the number in its tag to the
 * code. A black apple touched by another head goes to the enemy controllers instead.
 */
using UnityEngine;

public class FoodController : MonoBehaviour {

	void OnTriggerEnter(Collider col) {
		if(col.transform.tag == "SNAKE_HEAD") {
			if(transform.tag == "APPLE_R") {
				MainGame.state = 1;
				Challenge.aState.Add(1);
			} else if(transform.tag == "APPLE_BL") {
				MainGame.state = 2;
				Challenge.aState.Add(2);
			} else if(transform.tag == "APPLE_B") {
				MainGame.state = 4;
				Challenge.aState.Add(4);
			} else if(transform.tag == "APPLE_LR") {
				MainGame.state = 3;
				Challenge.aState.Add(3);
			}
		} else if(col.transform.tag.Contains("HEAD")) {
			// The second underscore-separated piece of the tag picks the offset: a tag like X_1_Y
			// gives 10, so a red apple then yields state 11.
			string[] tagArray = col.transform.tag.Split("_"[0]);
			int type = int.Parse(tagArray[1])*10;
			if(transform.tag == "APPLE_R") {
				MainGame.state = type + 1;
				Challenge.aState.Add(type+1);
			} else if(transform.tag == "APPLE_BL") {
				MainGame.state = type + 2;
				Challenge.aState.Add(type+2);
			} else if(transform.tag == "APPLE_B") {
				EnemyController.state = 1;
				EnemyControllerC.state = type + 1;
			} else if(transform.tag == "APPLE_LR") {
				MainGame.state = type + 3;
				Challenge.aState.Add(type+3);
			}
		}
		// This runs for any collider, head or not, so every apple except APPLE_B removes itself on
		// its first trigger contact.
		if(transform.tag != "APPLE_B") {
			Destroy(gameObject);
		}
	}
}
