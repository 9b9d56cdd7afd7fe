/*
 * Each frame places this object at the world point of the game camera's screen corner (0,0).
 */
using UnityEngine;



public class TestScreenToWORL : MonoBehaviour {
	void Update () {
		transform.position = AppManager.gameCam.ScreenToWorldPoint (new Vector3 (0, 0, 0));
	}
}
