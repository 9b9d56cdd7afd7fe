/*
 * Only OnGlobalEvent1 acts, logging a fixed line; the other methods, including the Unity enable,
 * disable and destroy hooks, have empty bodies.
 */
using UnityEngine;

public class GlobalEventDebugger : MonoBehaviour {

    public float          isClickingTimePress = 0;
	void Awake () {
	}

    public void TriggerEvent()
    {

    }
    //------------------- DESTROY DEBUG-----------------
    public void DestroyListener()
    {
    }
    //------------------- DESTROY DEBUG-----------------
    void OnGlobalEvent1()
    {
        Debug.Log("OnGlobalEvent1 : ");
    }
    void OnEnable()
    {
    }
    void OnDisable()
    {

    }
    void OnDestroy()
    {

    }
}
