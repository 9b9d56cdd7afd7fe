/*
 * Fades the fader to transparent over time seconds and logs from its callback.
 */
using UnityEngine;

public class Test : MonoBehaviour {
    public float time = 3f;
    void Start()
    {
        BlackFader.FadeTo(0, time, CallBackTest,0);
	}
    void CallBackTest()
    {
        Debug.Log("CallBackTest  : OK");
    }
}
