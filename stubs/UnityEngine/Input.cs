// Stand-in for UnityEngine (engine core): Input and KeyCode. There is no device: no touches, the
// mouse rests at the origin, and a key is down only when StandIn.PressKey set it (down during
// the next frame, released in the frame after).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Return = 13,
        Escape = 27,
        KeypadEnter = 271,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentException("Index out of bounds.");
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        internal static void Press(KeyCode key)
        {
            s_Pressed.Add(key);
        }

        // Keys down last frame are released; keys pressed since go down.
        internal static void BeginFrame()
        {
            s_Up.Clear();
            s_Up.UnionWith(s_Down);
            s_Down.Clear();
            s_Down.UnionWith(s_Pressed);
            s_Pressed.Clear();
        }

        internal static void Clear()
        {
            s_Pressed.Clear();
            s_Down.Clear();
            s_Up.Clear();
        }
    }
}
