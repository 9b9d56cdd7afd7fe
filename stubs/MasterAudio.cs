/*
 * Stand-in for the Master Audio asset package (DarkTonic.MasterAudio), which no registry serves.
 * An audio device is not rebuilt: PlaySound logs the sound's name and keeps it in played.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        public static readonly List<string> played = new List<string>();

        public static void PlaySound(string sType)
        {
            played.Add(sType);
            Debug.Log("MasterAudio.PlaySound: " + sType);
        }
    }
}
