// Stand-in for UnityEngine.Input (Unity engine): keys, mouse and touches as the host's commands set them through the
// stand-in-only setters below. A change made between frames shows in the next frame; GetKeyDown/GetKeyUp and
// GetMouseButtonDown are true during that one frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> s_KeyDownFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> s_KeyUpFrame = new Dictionary<KeyCode, int>();
        static readonly bool[] s_MouseHeld = new bool[3];
        static readonly int[] s_MouseDownFrame = new int[] { -1, -1, -1 };
        static Vector3 s_MousePosition;
        static Touch[] s_Touches = new Touch[0];
        static int s_LastFrameSeen;

        public static Vector3 mousePosition
        {
            get { Check(); return s_MousePosition; }
        }

        public static int touchCount
        {
            get { Check(); return s_Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            Check();
            return s_Touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            Check();
            return s_KeysHeld.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            Check();
            int f;
            return s_KeyDownFrame.TryGetValue(key, out f) && f == Time.frameCount;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            Check();
            int f;
            return s_KeyUpFrame.TryGetValue(key, out f) && f == Time.frameCount;
        }

        // 0 left, 1 right, 2 middle.
        public static bool GetMouseButtonDown(int button)
        {
            Check();
            return button >= 0 && button < 3 && s_MouseDownFrame[button] == Time.frameCount;
        }

        // ---- Stand-in only (not Unity API): the host sets the input state ----

        // Press (true) or release (false) a key.
        public static void SetKey(KeyCode key, bool down)
        {
            Check();
            if (down && s_KeysHeld.Add(key))
                s_KeyDownFrame[key] = NextFrame();
            else if (!down && s_KeysHeld.Remove(key))
                s_KeyUpFrame[key] = NextFrame();
        }

        public static void SetMousePosition(Vector3 position)
        {
            Check();
            s_MousePosition = position;
        }

        // The fingers on the screen until the next call (none: no touches).
        public static void SetTouches(params Touch[] touches)
        {
            Check();
            s_Touches = touches;
        }

        // Releases everything without Up events (also done by itself when the clock is reset by EngineLoop.Reset).
        public static void ResetInputState()
        {
            s_KeysHeld.Clear();
            s_KeyDownFrame.Clear();
            s_KeyUpFrame.Clear();
            for (int i = 0; i < 3; i++)
            {
                s_MouseHeld[i] = false;
                s_MouseDownFrame[i] = -1;
            }
            s_MousePosition = Vector3.zero;
            s_Touches = new Touch[0];
            s_LastFrameSeen = Time.frameCount;
        }

        // Input is read at the start of a frame, so a change counts for the frame after the current one.
        static int NextFrame()
        {
            return Time.frameCount + 1;
        }

        // The frame counter going back means the clock was reset: old input is dropped.
        static void Check()
        {
            int now = Time.frameCount;
            if (now < s_LastFrameSeen)
                ResetInputState();
            s_LastFrameSeen = now;
        }
    }
}
