/*
 * Each frame moves the object along its local X axis by speed, without deltaTime.
 */
using UnityEngine;

public class MoveX_ground : MonoBehaviour {

	public float speed = 0.001f;
	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
	}

	public void Update () {
		transform.Translate(new Vector3(1,0,0)*speed);
	}
}
