// Stand-in for the engine's Input and Touch: the host (the player stand-in or a test) feeds touches,
// the mouse and keys; the game reads them frame by frame.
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
        private static readonly bool[] _mouse = new bool[3];
        private static readonly bool[] _mouseDown = new bool[3];
        private static readonly bool[] _mouseUp = new bool[3];
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition { get; set; }

        public static int touchCount
        {
            get { return _touches.Count; }
        }

        public static Touch[] touches
        {
            get { return _touches.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        public static bool anyKey
        {
            get { return _keys.Count > 0 || _mouse.Any(m => m); }
        }

        public static bool anyKeyDown
        {
            get { return _keysDown.Count > 0 || _mouseDown.Any(m => m); }
        }

        public static bool GetMouseButton(int button) { return _mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return _mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return _mouseUp[button]; }
        public static bool GetKey(KeyCode key) { return _keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _keysUp.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float v;
            return _axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static void FeedTouch(Touch touch)
        {
            _fed.Add(touch);
        }

        public static void FeedMouse(Vector3 position, int button, bool down)
        {
            mousePosition = position;
            if (_mouse[button] != down)
            {
                _mouse[button] = down;
                (down ? _mouseDown : _mouseUp)[button] = true;
            }
        }

        public static void FeedKey(KeyCode key, bool down)
        {
            if (down ? _keys.Add(key) : _keys.Remove(key))
            {
                (down ? _keysDown : _keysUp).Add(key);
            }
        }

        public static void FeedAxis(string axisName, float value)
        {
            _axes[axisName] = value;
        }

        internal static void BeginFrame()
        {
            _touches = _fed.ToList();
            _fed.Clear();
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                _mouseDown[i] = _mouseUp[i] = false;
            }
            _keysDown.Clear();
            _keysUp.Clear();
        }
    }
}
