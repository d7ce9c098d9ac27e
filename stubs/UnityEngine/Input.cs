// Stand-in for the Unity engine: Input (keys and the mouse button given by the host for each frame) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host gives each frame its input: a touch is mouse button 0 pressed and released within the
    /// frame, so Down, held and Up are all true in that frame; the same for each key.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static bool touch;

        internal static void SetFrame(bool touched, KeyCode[] pressed)
        {
            keys.Clear();
            touch = touched;
            if (pressed != null)
            {
                keys.UnionWith(pressed);
            }
            if (keys.Contains(KeyCode.Mouse0))
            {
                touch = true;
            }
        }

        internal static void Reset() => SetFrame(false, null);

        public static bool GetKey(KeyCode key) => IsPressed(key);

        public static bool GetKeyUp(KeyCode key) => IsPressed(key);

        public static bool GetMouseButtonDown(int button) => button == 0 && touch;

        private static bool IsPressed(KeyCode key) => keys.Contains(key) || (key == KeyCode.Mouse0 && touch);
    }

    public enum KeyCode
    {
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
