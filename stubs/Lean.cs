// Stand-in for the Lean touch-input package: a small working replacement that turns a finger's move from
// one screen point to another into OnFingerSwipe. Written from its callers, not from the package.
using System;
using UnityEngine;

namespace Lean
{
    public class LeanFinger
    {
        public Vector2 StartScreenPosition;
        public Vector2 ScreenPosition;
        public Vector2 SwipeDelta => ScreenPosition - StartScreenPosition;
    }

    public static class LeanTouch
    {
        /// <summary>A move shorter than this many pixels is a tap, not a swipe.</summary>
        public static float SwipeThreshold = 50f;
        public static event Action<LeanFinger> OnFingerSwipe;

        /// <summary>The host's finger went down at from and up at to.</summary>
        public static void MoveFinger(Vector2 from, Vector2 to)
        {
            LeanFinger finger = new LeanFinger { StartScreenPosition = from, ScreenPosition = to };
            Vector2 d = finger.SwipeDelta;
            if (Math.Sqrt(d.x * d.x + d.y * d.y) >= SwipeThreshold) OnFingerSwipe?.Invoke(finger);
        }
    }
}
