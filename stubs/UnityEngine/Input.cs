// Stand-in for the engine's Input and Touch: the host (the player stand-in or a test) feeds touches and
// sets the mouse position; the game reads them frame by frame. No keys are fed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        Menu = 319,
        Mouse0 = 323
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static List<Touch> _touches = new List<Touch>();
        private static readonly List<Touch> _fed = new List<Touch>();

        /// <summary>
        /// Settable here, unlike Unity, where it is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static int touchCount
        {
            get { return _touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        /// <summary>
        /// Always false in this stub; Unity gives true in the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }

        public static void FeedTouch(Touch touch)
        {
            _fed.Add(touch);
        }

        internal static void BeginFrame()
        {
            _touches = _fed.ToList();
            _fed.Clear();
        }
    }
}
