/*
 * Stand-in for the EasyTouch asset package (HedgehogTeam.EasyTouch), which no registry serves: the
 * static gesture events the game subscribes to, RaiseEvent for the host's touch input, and Gesture.
 */
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public delegate void GestureHandler(Gesture gesture);

    public class EasyTouch
    {
        public enum SwipeDirection { None, Left, Right, Up, Down }
        public enum EvtType { On_TouchStart, On_TouchUp, On_SimpleTap, On_LongTapStart, On_LongTap, On_LongTapEnd, On_Swipe, On_SwipeEnd }

        public static event GestureHandler On_TouchStart, On_TouchUp, On_SimpleTap;
        public static event GestureHandler On_LongTapStart, On_LongTap, On_LongTapEnd;
        public static event GestureHandler On_Swipe, On_SwipeEnd;

        /// <summary>The host's touch input: raises one gesture event to its subscribers.</summary>
        public static void RaiseEvent(EvtType type, Gesture gesture)
        {
            GestureHandler handler = null;
            switch (type)
            {
                case EvtType.On_TouchStart: handler = On_TouchStart; break;
                case EvtType.On_TouchUp: handler = On_TouchUp; break;
                case EvtType.On_SimpleTap: handler = On_SimpleTap; break;
                case EvtType.On_LongTapStart: handler = On_LongTapStart; break;
                case EvtType.On_LongTap: handler = On_LongTap; break;
                case EvtType.On_LongTapEnd: handler = On_LongTapEnd; break;
                case EvtType.On_Swipe: handler = On_Swipe; break;
                case EvtType.On_SwipeEnd: handler = On_SwipeEnd; break;
            }
            if (handler != null) handler(gesture);
        }
    }

    public class Gesture
    {
        public GameObject pickedObject;
        /// <summary>Screen position of the touch, in pixels.</summary>
        public Vector2 position;
        public float actionTime;
        public Vector2 deltaPosition;
        public EasyTouch.SwipeDirection swipe;

        /// <summary>The touch position on the main camera's plane at depth z.</summary>
        public Vector3 GetTouchToWorldPoint(float z)
        {
            Camera cam = Camera.main;
            Vector3 screen = new Vector3(position.x, position.y, z);
            return cam == null ? screen : cam.ScreenToWorldPoint(screen);
        }
    }
}
