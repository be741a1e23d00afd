// Headless Unity engine stand-in: Input. Keys come from EngineHost.KeyDown: down (and held) during the next
// frame, released (GetKeyUp) in the frame after. The mouse (left button) comes from EngineHost.MouseDown / MouseMove /
// MouseUp: each takes effect at the next frame (down or up for that one frame, held in between).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public static class Input
    {
        static HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        static readonly List<(bool? down, Vector3 position)> s_MousePending = new List<(bool?, Vector3)>();
        static bool s_MouseHeld, s_MouseDown, s_MouseUp;
        static Vector3 s_MousePosition;

        public static Vector3 mousePosition => s_MousePosition;

        public static bool GetKey(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && s_MouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_MouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_MouseUp;

        internal static void Press(KeyCode key) { lock (s_Pending) s_Pending.Add(key); }

        // down: the button goes down (true), up (false) or only moves (null) at that screen position.
        internal static void Mouse(bool? down, Vector3 position) { lock (s_MousePending) s_MousePending.Add((down, position)); }

        internal static void BeginFrame()
        {
            s_Up = s_Down;
            lock (s_Pending)
            {
                s_Down = s_Pending;
                s_Pending = new HashSet<KeyCode>();
            }
            s_MouseDown = s_MouseUp = false;
            lock (s_MousePending)
            {
                if (s_MousePending.Count == 0) return;
                var e = s_MousePending[0];
                s_MousePending.RemoveAt(0);
                s_MousePosition = e.position;
                if (e.down == true && !s_MouseHeld) s_MouseHeld = s_MouseDown = true;
                else if (e.down == false && s_MouseHeld) { s_MouseHeld = false; s_MouseUp = true; }
            }
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            s_Down = new HashSet<KeyCode>();
            s_Up = new HashSet<KeyCode>();
            lock (s_MousePending) s_MousePending.Clear();
            s_MouseHeld = s_MouseDown = s_MouseUp = false;
            s_MousePosition = Vector3.zero;
        }
    }
}
