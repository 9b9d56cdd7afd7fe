/*
 * A row of the promo list: InitItem keeps the item's image address, link, name and image size and
 * shows the name; LoadImg loads the image through LeanLoader and then calls back, also on error so
 * the list goes on to the next image.
 */
using System;
using UnityEngine;

public class PromoScrollItem : MonoBehaviour {

	public tk2dTextMesh nameText;
	public string imgUrl;
	public string linkUrl;
	public string itemName;
	public int imgWidth;
	public int imgHeight;
	public Texture2D img;

	public void InitItem(string p_imgUrl, string p_linkUrl, string p_itemName, int p_imgWidth, int p_imgHeight) {
		imgUrl = p_imgUrl;
		linkUrl = p_linkUrl;
		itemName = p_itemName;
		imgWidth = p_imgWidth;
		imgHeight = p_imgHeight;
		nameText.text = itemName;
	}

	public void LoadImg(Action p_callBack) {
		LeanLoader.load(imgUrl, new LLOptions()
			.setOnLoad((Texture2D texture) => {
				img = texture;
				p_callBack();
			})
			.setOnError(error => {
				Debug.Log("LoadImg error : " + error);
				p_callBack();
			}));
	}
}
