/*
 * While enabled, checks checkPS times per second the X/Y distance to target and deactivates this
 * object once it exceeds maxDistance; deactivating also stops the check through OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DisableAtDistance : MonoBehaviour {

	[SerializeField]
	[ReadOnly]public float currentDistance;
	public Transform target;
	public float maxDistance;
	public float checkPS = 1f;

	void OnEnable() {
		StartCoroutine ("Check");
	}

	IEnumerator Check(){
		while(true){
			currentDistance = Vector2.Distance(target.position , transform.position);
			if (currentDistance > maxDistance) {
				gameObject.SetActive(false);
			}
			yield return new WaitForSeconds(1f/checkPS);
		}
	}

	void OnDisable() {
		StopAllCoroutines ();
	}

}
