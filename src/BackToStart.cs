/*
 * Restores normal time scale, then reloads scene index 0 after half a second.
 */
using UnityEngine;

public class BackToStart : MonoBehaviour {

    void Awake()
    {
        Time.timeScale = 1;
    }
	void Start () {
        Invoke("BackTo", 0.5f);
	}
    void BackTo()
    {
        Application.LoadLevel(0);
    }

}
