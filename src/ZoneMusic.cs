/*
 * Switches to boss music when an object tagged Player enters this 2D trigger; each zone picks its
 * track through musicType.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using DG.Tweening;

public class ZoneMusic : MonoBehaviour
{
    #region Variables

    public enum MusicType
    {
        MUSIC_BOSS_1,
        MUSIC_BOSS_2
    }
    public MusicType musicType;

    #endregion

    #region Unity Functions

    private void Start()
    {
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        // Any collider without the Player tag is ignored.
        if(target.CompareTag("Player"))
        {
            switch (musicType)
            {
                case MusicType.MUSIC_BOSS_1:

                    AudioList.PlayMusic("Souls_music_Boss-A");
                    break;

                case MusicType.MUSIC_BOSS_2:
                    AudioList.PlayMusic("Souls_music_Boss-A");
                    break;
            }
        }
    }


    #endregion


}
