// Stand-in for Unity's UnityEngine.Input, fed by the host: SetMouse and PressKey (not Unity's).
// The pointer is the mouse (touchCount is 0). Button edges are computed at the start of each
// frame against the previous frame's state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        static Vector3 s_Position;
        static bool s_Next, s_Pressed, s_WasPressed;
        static HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>(), s_Keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return s_Position; } }
        public static int touchCount { get { return 0; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_Pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Pressed && !s_WasPressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_Pressed && s_WasPressed; }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

        // Host: the pointer's screen position (pixels) and whether its button is held.
        public static void SetMouse(Vector3 position, bool pressed) { s_Position = position; s_Next = pressed; }
        // Host: GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key) { s_NextKeys.Add(key); }

        internal static void BeginFrame()
        {
            s_WasPressed = s_Pressed;
            s_Pressed = s_Next;
            s_Keys = s_NextKeys;
            s_NextKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            s_Position = Vector3.zero;
            s_Next = s_Pressed = s_WasPressed = false;
            s_NextKeys.Clear();
            s_Keys.Clear();
        }
    }
}
