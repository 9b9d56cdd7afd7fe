/*
 * The hero's animator. anim2dtk_Interface is the tk2d rig's interface when the hero uses that rig;
 * it stays empty for the Spine rig, whose weapons WeaponGroup drives itself.
 */
using UnityEngine;

namespace HeroController {

	public class Animator2 : MonoBehaviour {

		public static Animator2 instance;
		public Component anim2dtk_Interface;

		void Awake () {
			instance = this;
		}
	}
}
