/*
 * Animates the in-game zoom of a tk2d camera with DOTween and mirrors it onto an optional second
 * camera. Fade tweens the ZoomFactorInGame field, and each tween update pushes the value to both
 * cameras.
 */
using UnityEngine;
using DG.Tweening;

public class ZoomFactorManager : MonoBehaviour {
	public static ZoomFactorManager instance;
	public tk2dCamera tk2dCam;
	public tk2dCamera tk2dCam_2;
	public float zoomFactor
	{
		get{
			return tk2dCam.ZoomFactor;

		}
	}
	public float ZoomFactorInGame;

	public Tween tween;
	// Use this for initialization
	void Start () {
	
		// Set in Start, so instance is null until this component has started.
		instance = this;

		ZoomFactorInGame = tk2dCam.ZoomFactorInGame;
	}
	
	void ApplyZoom()
	{
		tk2dCam.ZoomFactorInGame = ZoomFactorInGame;

		if(tk2dCam_2)
			tk2dCam_2.ZoomFactorInGame = tk2dCam.ZoomFactorInGame;
		
	
	}

	void Awake()
	{
	
		

	}

	public void ClearTween()
	{
		if(tween!=null)
		{
			tween.Kill();
			tween = null;
		}

	
	}
	
	public void Fade(float val,float time=1, Ease ease=DG.Tweening.Ease.Linear)
	{
		// An earlier tween still running is stopped first, so only one writes the zoom.
		ClearTween();
		tween = DOTween.To(()=>ZoomFactorInGame,x=>ZoomFactorInGame=x,val,time)
			.SetEase(ease)
				.OnUpdate(ApplyZoom);
	}
}
