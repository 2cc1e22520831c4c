// Stand-in for the Lean Touch package: the touch screen. There is no screen here; the example (and
// the tests) raise these handlers for typed taps and swipes.
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public bool IsOverGui;
        public Vector2 LastScreenPosition;
        public bool Swipe;
        public Vector2 SwipeScaledDelta;
    }

    public static class LeanTouch
    {
        public static Action<LeanFinger> OnFingerTap;
        public static Action<LeanFinger> OnFingerSwipe;
    }
}
