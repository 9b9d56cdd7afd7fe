/*
 * A trigger that, on the Player's first entry since being spawned, calls Swap on every
 * GroundFactory in the static groundToSwap list, one per frame, and goes through the list twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class GroundSwapZone : MonoBehaviour {
	private static GroundFactory[] _groundToSwap;
	[ReadOnly][SerializeField]private GroundFactory[] m_groundToSwap;
	public static GroundFactory[] groundToSwap {
		get {
			return _groundToSwap;
		}
		set {
			_groundToSwap = value;
		}
	}
    
    [SerializeField][ReadOnly] private bool _isActivated;


	void OnSpawned() {
		_isActivated = false;
	}


	void Awake() {
	}
	void OnTriggerEnter2D(Collider2D target) {
	        if (target.CompareTag("Player") && !_isActivated)
	        {
				// Copies the current list reference, so reassigning groundToSwap later does not
				// change a swap that is already running.
				m_groundToSwap = groundToSwap;
	            _isActivated = true;
				StartCoroutine("Swap");

	        }
	}

	IEnumerator Swap(){//Runs the swapping process via loop
		for (int i= 0;i < m_groundToSwap.Length; i++)
		{
			yield return null;
			m_groundToSwap[i].Swap();
		}
		for (int i= 0;i < m_groundToSwap.Length; i++)
		{
			yield return null;
			m_groundToSwap[i].Swap();
		}
	}
}
