/*
 * Coroutine helpers. WaitForRealSeconds waits in real time, so it ends even while Time.timeScale is 0.
 */
using System.Collections;
using UnityEngine;

public class CoroutineUtil {

	public static IEnumerator WaitForRealSeconds(float time) {
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time) {
			yield return null;
		}
	}
}
