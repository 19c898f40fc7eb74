// Stand-in of the Unity engine: input, fed by the host for the coming frame. This host is a desktop: no touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], pressed = new bool[3], released = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static int touchCount => 0;

        public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");

        public static bool GetMouseButton(int button) => held[button];

        public static bool GetMouseButtonDown(int button) => pressed[button];

        public static bool GetMouseButtonUp(int button) => released[button];

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        /// <summary>
        /// A name not set this frame gives 0 here, while Unity throws an ArgumentException for an
        /// axis not set up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        /// <summary>The host presses (true) or releases (false) a mouse button for the coming frame.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            (down ? pressed : released)[button] = true;
            held[button] = down;
        }

        public static void PressKey(KeyCode key) => keys.Add(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            System.Array.Clear(pressed);
            System.Array.Clear(released);
            keys.Clear();
            axes.Clear();
        }
    }
}
