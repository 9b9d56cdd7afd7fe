/*
 * The level's manager: publishes the game camera and the player for the other scripts, tells
 * whether a run is in progress, wraps the int preferences, and restarts a run by putting the hero
 * back at its start and dispatching the global RESTART event.
 */
using UnityEngine;

public class AppManager : MonoBehaviour {

	public static Camera gameCam;
	public static PlayerHealth player;
	public static bool isGamePlaying;

	public Camera gameCamera;
	public PlayerHealth hero;
	private Vector3 heroStartPosition;

	void Awake () {
		gameCam = gameCamera;
		player = hero;
	}

	void Start () {
		isGamePlaying = true;
		heroStartPosition = hero.transform.position;
	}

	public void Restart () {
		hero.transform.position = heroStartPosition;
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
