/*
 * The hero's touch input as SwipePad hands it on: tap, long tap, and the last swipe's step and
 * direction, kept for the hero's controller to read.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

namespace HeroController {

	public class Platformer2DUserControlSwipe : MonoBehaviour {

		public bool isTap;
		public bool isLongTap;
		public Vector2 swipeDelta;
		public EasyTouch.SwipeDirection swipeDirection;

		public void SetButtonInputDataTap(bool val) {
			isTap = val;
		}

		public void SetButtonInputDataLongTap(bool val) {
			isLongTap = val;
		}

		public void SetButtonInputDataReset(bool tap, bool longTap) {
			isTap = tap;
			isLongTap = longTap;
		}

		public void SetJoystickSwipeData(Vector2 delta, EasyTouch.SwipeDirection direction) {
			swipeDelta = delta;
			swipeDirection = direction;
		}
	}
}
