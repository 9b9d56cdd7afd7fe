/*
 * A magic button of the HUD. Each registers itself under its magic type on Awake and hides until a
 * pickup of that magic shows it.
 */
using UnityEngine;

public class MagicBt : MonoBehaviour {

	public static MagicBt fireBt;
	public static MagicBt blueBt;
	public static MagicBt yellowBt;

	public SimplePickup.MagicType magicType;

	void Awake () {
		switch (magicType) {
			case SimplePickup.MagicType.magicFire:
				fireBt = this;
				break;
			case SimplePickup.MagicType.magicBlue:
				blueBt = this;
				break;
			case SimplePickup.MagicType.magicYellow:
				yellowBt = this;
				break;
		}
		gameObject.SetActive(false);
	}
}
