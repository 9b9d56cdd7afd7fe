/*
 * Fades a full-screen renderer's material alpha with DOTween through a static FadeTo entry point
 * on the last-awoken instance, reactivating the object before each fade and deactivating it once
 * alpha reaches 0. An optional callback runs when the tween completes.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class BlackFader : MonoBehaviour
{
    public static BlackFader blackFade_Instance;
    public bool isFading = false;
    public bool isAutoFadeOnStart = false;
	public int fadeIndex = 0;
	public float alphaGoal;
    private System.Action onCompleteFunction;
    private Tween fadeTween;
    public bool isIgnoringTimeScale = true;
    /// <summary>
    /// Only one callback is stored, so starting a new fade replaces one still pending.
    /// </summary>
    public static void FadeTo(float alpha, float time = 1f, System.Action p_onCompleteFunction = null, float delay = 0)
    {
        if(blackFade_Instance == null)
        {
            Debug.Log("NO blackFade_Instance : " + blackFade_Instance);
        }
        else
        {
            blackFade_Instance.gameObject.SetActive(true);
            blackFade_Instance.FadeGoTo(blackFade_Instance.gameObject, alpha, time, p_onCompleteFunction, delay);
        }
    }
    void Awake()
    {
        GetComponent<Renderer>().enabled = true;
        blackFade_Instance = this;
        if(isAutoFadeOnStart)
        {
            // Fades from opaque to clear over 6 seconds after a 0.1-second delay.
            FadeTo(0, 6, null, 0.1f);
        }
    }
    void Start()
    {
    }
    void FadeGoTo(GameObject target, float alpha, float time = 1, System.Action p_onCompleteFunction = null, float delay = 0)
    {
        this.onCompleteFunction = p_onCompleteFunction;
        fadeIndex++;
        isFading = true;
        alphaGoal = alpha;
        if (target.GetComponent<Renderer>().material.HasProperty("_Color"))
        {
            // SetUpdate(true) runs the tween on unscaled time, so fades still progress while
            // Time.timeScale is 0. A fade still running is killed first, so it neither fights
            // over alpha nor completes with the new callback.
            if (fadeTween != null) fadeTween.Kill();
            fadeTween = target.GetComponent<Renderer>().material.DOFade(alpha, time).SetUpdate(isIgnoringTimeScale).OnComplete(new DG.Tweening.TweenCallback(OnFadeComplete)).SetDelay(delay);
        }
        else // Text Mesh
        {
            // Without a _Color property no tween runs: the renderer is switched at once and
            // OnFadeComplete, with its callback, is not called.
            if (alpha <= 0)
            {
                target.GetComponent<Renderer>().enabled = false;
            }
            else
            {
                target.GetComponent<Renderer>().enabled = true;
            }
        }
    }

    void OnFadeComplete()
    {
        isFading = false;
        if (this.gameObject.GetComponent<Renderer>().material.color.a <= 0) {
            blackFade_Instance.gameObject.SetActive(false);
        }
        if (this.onCompleteFunction != null)
        {
            this.onCompleteFunction();
        }
    }
}
