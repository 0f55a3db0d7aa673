// Stands in for Unity's Input, Time, Screen and Cursor API, fed by the host through EngineHost; it is not the engine.
using System;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public class Input
    {
        // A key pressed by the host is up (and held) during the next frame only.
        public static bool GetKeyUp(KeyCode key) { return EngineHost.keysThisFrame.Contains(key); }
        public static bool GetMouseButtonUp(int button) { return EngineHost.mouseUp[button]; }

        // The default input manager's "Fire1": the left mouse button or left Ctrl.
        public static bool GetButton(string buttonName)
        {
            if (buttonName != "Fire1") throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            return EngineHost.mouse[0] || GetKeyUp(KeyCode.LeftControl);
        }
        public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }

        // No touch screen here.
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
    }

    public class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        internal static void Advance(float dt) { deltaTime = dt; time += dt; }
        internal static void Reset() { deltaTime = time = 0f; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 576;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        // The host's display modes, smallest first; the last one is the desktop's.
        public static Resolution[] resolutions { get { return (Resolution[])EngineHost.Resolutions.Clone(); } }
        public static Resolution currentResolution { get { Resolution[] r = EngineHost.Resolutions; return r[r.Length - 1]; } }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
        internal static void Reset() { SetResolution(1024, 576, false); sleepTimeout = SleepTimeout.SystemSetting; }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { EngineHost.CursorTexture = texture; }
    }
}
