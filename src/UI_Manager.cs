/*
 * The UI's state shared with other scripts; isPromoOrderTime is the promo list's order-time flag.
 */
using UnityEngine;

public class UI_Manager : MonoBehaviour {

	public static UI_Manager instance;
	public int isPromoOrderTime;

	void Awake () {
		instance = this;
	}
}
