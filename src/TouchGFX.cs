/*
 * A touch effect: Show(true) shows it for showTime seconds, Show(false) until Hide is called.
 */
using UnityEngine;

public class TouchGFX : MonoBehaviour {

	public float showTime = 0.3f;

	public void Show(bool isAutoHide) {
		gameObject.SetActive(true);
		if (isAutoHide) {
			Invoke("Hide", showTime);
		}
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
