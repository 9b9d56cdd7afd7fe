/*
 * The hero's Spine rig: shows the weapon object that WeaponGroup asks for.
 */
using UnityEngine;

public class AnimSpine_Interface : MonoBehaviour {

	public static AnimSpine_Interface instance;

	public GameObject axe;
	public GameObject sword;
	public GameObject swordFire;

	void Awake () {
		instance = this;
	}

	public void GetNoWeapon() {
		axe.SetActive(false);
		sword.SetActive(false);
		swordFire.SetActive(false);
	}

	public void GetAxe() {
		axe.SetActive(true);
	}

	public void GetSword() {
		sword.SetActive(true);
	}

	public void GetSwordFire() {
		swordFire.SetActive(true);
	}
}
