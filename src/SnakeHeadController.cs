/*
 * A head touching this head sets SnakeController.state, so the snake turns on its next Update.
 */
using UnityEngine;

public class SnakeHeadController : MonoBehaviour 
{
	void OnTriggerEnter(Collider col)
	{
		if (col.transform.tag.Contains("HEAD"))
		{
			SnakeController.state = 1;				// 몸체 충돌
		}
	}

}
