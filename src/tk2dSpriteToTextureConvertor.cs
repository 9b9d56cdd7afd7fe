/*
 * Inspector button that passes a 100-by-100 Rect at (0,0) to SocNetShareManager's ShareImg2.
 */
using UnityEngine;

public class tk2dSpriteToTextureConvertor : MonoBehaviour {

	public tk2dSprite sourceSprite;
	public Texture2D tex;

	// Use this for initialization
	void Start () {
	}

	[EasyEditor.Inspector]
	public void SpriteToTexture(){
		SocNetShareManager.instance.ShareImg2 (new Rect (0,0,100,100));
	}
}
