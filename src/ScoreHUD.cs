/*
 * The run's score; AddPoint adds the points of each kind of scoring event.
 */
using UnityEngine;

public class ScoreHUD : MonoBehaviour {

	public enum Type {
		pickup
	}

	public static int score;

	public static void AddPoint(int point, Type type) {
		score += point;
	}
}
