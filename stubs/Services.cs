/*
 * Stand-ins for outside services the game calls, which no registry serves and which are not
 * rebuilt: AnalyticsManager (the analytics service) and SocNetShareManager (social sharing). Each
 * logs what it was given.
 */
using UnityEngine;

public static class AnalyticsManager
{
    public static void EnterLeaderBoard(bool canEnter)
    {
        Debug.Log("Analytics: EnterLeaderBoard " + canEnter);
    }
}

public class SocNetShareManager
{
    static SocNetShareManager shared;
    public static SocNetShareManager instance { get { return shared ?? (shared = new SocNetShareManager()); } }

    public void ShareImg2(Rect rect)
    {
        Debug.Log("SocNetShare: ShareImg2 " + rect);
    }
}
