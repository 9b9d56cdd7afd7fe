/*
 * The level's manager: publishes the game camera and the player for the other scripts, tells
 * whether a run is in progress, wraps the int preferences, and restarts a run by dispatching the
 * global RESTART event.
 */
using UnityEngine;

public class AppManager : MonoBehaviour {

	public static Camera gameCam;
	public static PlayerHealth player;
	public static bool isGamePlaying;

	public Camera gameCamera;
	public PlayerHealth hero;

	void Awake () {
		gameCam = gameCamera;
		player = hero;
	}

	void Start () {
		isGamePlaying = true;
	}

	public void Restart () {
		GlobalEventManager.DispatchGlobalEvent("RESTART", this);
	}

	public static void SetPlayerPref_int(string key, int val) {
		PlayerPrefs.SetInt(key, val);
	}

	public static bool HasPlayerPref_int(string key) {
		return PlayerPrefs.HasKey(key);
	}

	public static int GetPlayerPref_int(string key) {
		return PlayerPrefs.GetInt(key);
	}
}
