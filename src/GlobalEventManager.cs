/*
 * Keeps a static registry that maps each event name to one listener entry per component, and calls
 * each registered Action when that name is dispatched. Entries are ListenerData objects recycled
 * through a free list: removing a listener clears its entry and returns it to the pool, and adding
 * one reuses a pooled entry before allocating. Dispatch skips listeners whose GameObject is
 * inactive and collects those whose component was destroyed, removing them only after the loop
 * ends. Removal is either deferred one frame through a coroutine on the singleton, or immediate
 * for use from OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class GlobalEventManager : MonoBehaviour
{
    public GlobalEventManager()
    {

    }
    static private GlobalEventManager s_Instance = null;
    /// <summary>
    /// One registration: which component listens, for which event, and what to call. isClear is
    /// true while the entry sits in the free list.
    /// </summary>
    internal class ListenerData
    {
        internal Component componentListener;
        internal string eventName;
        internal System.Action function;
        internal string GameObjectName = "null";
        public bool isClear = true;
        internal bool isRemoving;

        internal ListenerData(string p_eventName, System.Action p_Function, Component p_componentListener)
        {
            Init(p_eventName, p_Function, p_componentListener);
        }
        internal void Init(string p_eventName, System.Action p_Function, Component p_componentListener)
        {
            componentListener = p_componentListener;
            eventName = p_eventName;
            function = p_Function;
            // The name is copied now so it can still be logged after the component is destroyed,
            // when dispatch finds componentListener null.
            GameObjectName = componentListener.gameObject.name;

            isClear = false;
            isRemoving = false;
        }
        internal void Clear()
        {
            componentListener = null;
            eventName = "null";
            function = null;
            GameObjectName = "null";

            isClear = true;
        }
    }
    /// <summary>
    /// Static, so registrations live independently of any GlobalEventManager object in the scene.
    /// </summary>
    static Dictionary<string, Dictionary<Component, ListenerData>> eventDataList = new Dictionary<string, Dictionary<Component, ListenerData>>();
    static List<ListenerData> availableListenerDataList = new List<ListenerData>();
    static List<ListenerData> listenerToRemoveList = new List<ListenerData>();
    /// <summary>
    /// Finds an existing manager in the scene, or creates a new GameObject carrying one; here it
    /// hosts the deferred removal coroutine.
    /// </summary>
    public static GlobalEventManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = (GlobalEventManager)FindObjectOfType(typeof(GlobalEventManager));
            }

            if (s_Instance == null)
            {
                // Create game object and add component
                GameObject go = new GameObject("GlobalEventManager (Auto Instantiated)");
                s_Instance = go.AddComponent(typeof(GlobalEventManager)) as GlobalEventManager;

            }

            return s_Instance;
        }
    }
    //******* IMPORTANT FOR UNITY
    void OnApplicationQuit()
    {
        // Clearing the reference makes the next access search or create again rather than return
        // the stored one.
        s_Instance = null;
    }
    static string prefixDebug = "_";
    public static GlobalEventManager i { get { return instance; } }
    public static void AddListener(string eventName, System.Action function, Component componentListener)
    {
        iAddListener(eventName, function, componentListener);
    }
    public static void RemoveListener(string eventName, System.Action function, Component componentListener)
    {
        iRemoveListener(eventName, function, componentListener);
    }
    public static void RemoveListenerOnDestroy(string eventName, System.Action function, Component componentListener)
    {
        iRemoveListenerNow(eventName, function, componentListener);
    }
    /// <summary>
    /// componentSender is not used; both overloads dispatch the same way.
    /// </summary>
    public static void DispatchGlobalEvent(string eventName, Component componentSender)
    {
        iDispatchGlobalEvent(eventName);
    }
    public static void DispatchGlobalEvent(string eventName)
    {
        iDispatchGlobalEvent(eventName);
    }
    public static void CheckListenerList()
    {
        iCheckListenerList();
    }




    static void iAddListener(string eventName, System.Action function, Component componentListener)
    {
        if (string.IsNullOrEmpty(eventName))
            return;

        if (!eventDataList.ContainsKey(eventName))
            eventDataList[eventName] = new Dictionary<Component, ListenerData>();

        Dictionary<Component, ListenerData> listenerDict = eventDataList[eventName];

        // One entry per component per event: a second AddListener from the same component for the
        // same event is ignored, even with a different function, unless the entry is waiting for
        // its deferred removal: then the removal is cancelled and the entry takes the new function.
        if (!listenerDict.ContainsKey(componentListener))
        {
            listenerDict[componentListener] = GetNewListenerData(eventName, function, componentListener);
        }
        else if (listenerDict[componentListener].isRemoving)
        {
            listenerDict[componentListener].Init(eventName, function, componentListener);
        }
    }
    static ListenerData GetNewListenerData(string eventName, System.Action function, Component componentListener)
    {
        // Takes the first pooled entry and re-initialises it, so a cleared entry is reused instead
        // of a new one allocated.
        if (availableListenerDataList.Count > 0)
        {
            ListenerData listenerData = availableListenerDataList[0];
            listenerData.Init(eventName, function, componentListener);
            availableListenerDataList.RemoveAt(0);
            return listenerData;
        }
        else
        {
            return new ListenerData(eventName, function, componentListener);
        }
    }
    static void iRemoveListener(string eventName, System.Action function, Component componentListener)
    {
        if (string.IsNullOrEmpty(eventName))
            return;

        if (!eventDataList.ContainsKey(eventName))
            return;

        // Accessing instance here creates a manager if none exists. Deferring the removal one
        // frame means a listener can call RemoveListener from its own callback without changing
        // the dictionary that dispatch is enumerating. An AddListener before then cancels it.
        if (eventDataList[eventName].ContainsKey(componentListener))
            eventDataList[eventName][componentListener].isRemoving = true;
        instance.StartCoroutine(iRemoveListenerDeferred(eventName, function, componentListener));
    }
    static IEnumerator iRemoveListenerDeferred(string eventName, System.Action function, Component componentListener)
    {
        yield return 0;
        ListenerData listenerData;
        if (eventDataList[eventName].TryGetValue(componentListener, out listenerData) && listenerData.isRemoving)
            iRemoveListenerNow(eventName, function, componentListener);
    }
    static void iRemoveListenerNow(string eventName, System.Action function, Component componentListener)
    {
        // Unlike iRemoveListener this does not check the name, so the event must already be in
        // eventDataList; the indexer throws KeyNotFoundException otherwise.
        Dictionary<Component, ListenerData> listenerDict = eventDataList[eventName];

        if (!listenerDict.ContainsKey(componentListener))
        {
            return;
        }
        ListenerData listenerData = listenerDict[componentListener];
        // The entry is pooled and cleared, so nothing should keep a reference to it after removal.
        availableListenerDataList.Add(listenerData);
        listenerDict.Remove(componentListener);
        listenerData.Clear();
    }
    // DISPATCH.
    static void iDispatchGlobalEvent(string eventName)
    {
        if (string.IsNullOrEmpty(eventName) || !eventDataList.ContainsKey(eventName))
        {
            return;
        }


        var listenerDict = eventDataList[eventName];
        if (listenerDict == null) { return; }

        // A copy is enumerated, because a callback may add or remove listeners of this event.
        foreach (var listenerData in new List<ListenerData>(listenerDict.Values))
        {
            // Unity's overloaded == reports a destroyed component as null; such entries are queued
            // and removed after the loop. An entry removed by an earlier callback is skipped.
            if (listenerData.isClear || listenerData.eventName != eventName)
            {
                continue;
            }
            else if(listenerData.componentListener == null)
            {
                Debug.Log("listenerData.GameObjectName : " + listenerData.GameObjectName);
                listenerToRemoveList.Add(listenerData);
            }
            else if (!listenerData.componentListener.gameObject.activeInHierarchy)
            {
                // Listeners on inactive objects stay registered but are not called.
                continue;
            }
            else
            {
                listenerData.function();
            }
        }
       FreeListener(eventName);
    }
    static void FreeListener(string p_eventName)
    {
        for (int i = 0; i < listenerToRemoveList.Count; i++)
        {
            ListenerData listenerDataToFree = listenerToRemoveList[i];
            Debug.Log("listenerDataToFree : " + listenerDataToFree);

            Debug.Log("listenerDataToFree.isClear 1 : " + listenerDataToFree.isClear);
            // A cleared entry no longer knows its event or component, so it is found by value in
            // the dispatched event's dictionary; otherwise it is removed by its stored event name
            // and component key.
            if (listenerDataToFree.isClear)
            {
                var listenerDict = eventDataList[p_eventName];
                RemoveByValue(listenerDict, listenerDataToFree);
            }
            else
            {
                try
                {
                    var listenerDict = eventDataList[listenerDataToFree.eventName];
                    listenerDict.Remove(listenerDataToFree.componentListener);
                }
                catch (System.SystemException ex)
                {
                    Debug.Log("********* GlobalEventManager*********** FreeListener START");
                    Debug.Log("eventDataList : " + eventDataList);
                    Debug.Log("listenerDataToFree : " + listenerDataToFree);
                    Debug.Log("listenerDataToFree.eventName : " + listenerDataToFree.eventName);
                    Debug.Log("ex : " + ex);
                    Debug.Log("********* GlobalEventManager*********** FreeListener END");
                }
            }
            Debug.Log("REMOVED!");
            // Cleared and pooled after removal whichever branch ran.
            listenerDataToFree.Clear();
            availableListenerDataList.Add(listenerDataToFree);
            Debug.Log("listenerDataToFree.isClear 2 : " + listenerDataToFree.isClear);
        }
        // Emptied so the next dispatch starts with no queued entries.
        listenerToRemoveList.Clear();
    }
    /// <summary>
    /// Keys are gathered first and removed afterwards, since a dictionary cannot be modified while
    /// it is being enumerated.
    /// </summary>
    static void RemoveByValue<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TValue someValue)
    {
        var keysToRemove = new List<TKey>();
        foreach (var keyValue in dictionary)
        {
            if (keyValue.Value.Equals(someValue))
                keysToRemove.Add(keyValue.Key);
        }

        foreach (var item in keysToRemove)
        {
            dictionary.Remove(item);
        }
    }



    public static void RemoveAllListener()
    {
        foreach (Dictionary<Component ,ListenerData> listenerDict in eventDataList.Values)
        {
            // The values are copied to a list because iRemoveListenerNow removes from listenerDict
            // during this loop.
            foreach (ListenerData listenerData in new List<ListenerData>(listenerDict.Values))
            {
                Debug.Log("listenerData.eventName : " + listenerData.eventName);
                iRemoveListenerNow(listenerData.eventName, listenerData.function, listenerData.componentListener);
            }
        }
    }
    public static void OnDestroy()
    {
        applicationIsQuitting = true;
    }

    static bool applicationIsQuitting = false;
    //--------------------DEBUG--------------------
    static void iCheckListenerList()
    {
        foreach (string key in eventDataList.Keys)
        {
            foreach (Component key2 in eventDataList[key].Keys)
            {
            }
        }
        for (int i = 0; i < availableListenerDataList.Count; i++)
        {

        }
    }
    //---------------------DEBUG-----------------------------------------------------
}
