/************RESETTER**************/
/*
 * This is a custom script for resetting prefabs having problems with the default spawner settings.
 * Create an empty object in the scene then attach this script. Store the gameobjets in the script
 * to reset their positions. 
*/
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class GroundReseter : MonoBehaviour {

	public PathologicalGames.PreRuntimePoolItem[] groundToReset;
	[SerializeField][ReadOnly]private Vector3[] groundInitPosition;

	// Use this for initialization
	void Start () {
		groundInitPosition = new Vector3[groundToReset.Length];
		for (int i =0; i < groundToReset.Length;i++) {
			groundInitPosition[i] = groundToReset[i].transform.localPosition;
		}
		GlobalEventManager.AddListener("RESTART", OnRestart, this);
	}

	public void OnDestroy() {
		GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnRestart, this);
	}

	void OnRestart() {
		StartCoroutine ("RestartGame2");
	}
	IEnumerator RestartGame2() {
		yield return null;
		for (int i =0; i < groundToReset.Length;i++) {
			groundToReset[i].transform.localPosition = groundInitPosition[i];
			if(!groundToReset[i].gameObject.activeInHierarchy){
				Transform parent = groundToReset[i].transform.parent;
				Transform instance = groundToReset[i].pool.Spawn(groundToReset[i].prefabName);
				instance.parent = parent;
				instance.localPosition=groundInitPosition[i];
			}

		}
	}


}
