// Stand-in for Unity's Input: keys and axes are set by the host (SetKey, SetAxis) instead of a device.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift = 304
    }

    public struct Touch
    {
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        // The frame in which each key last went down.
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // Stand-in setter: a key pressed between frames goes down in the next frame.
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
            {
                held.Remove(key);
            }
            else if (held.Add(key))
            {
                downFrame[key] = Time.frameCount + 1;
            }
        }

        // Stand-in setter for GetAxis.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = Mathf.Clamp(value, -1f, 1f);
        }

        // For tests (EngineLoop.Reset): no key held, every axis at rest.
        internal static void Reset()
        {
            held.Clear();
            downFrame.Clear();
            axes.Clear();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out int f) && f == Time.frameCount;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }
}
