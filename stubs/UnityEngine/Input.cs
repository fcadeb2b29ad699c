// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase. Input answers from what the host
// set for the current frame: Press(name) makes a key, button or mouse button ("mouse0", "mouse1")
// pressed for the next frame (down and held in it; a key or button is also released in it),
// Release(name) lets a mouse button go up in the next frame (a click is a press, then a release),
// SetAxis(name, value) sets an axis for the next frame, and EndFrame(), called by the host after
// each Engine.Step(), clears them.
// Names are case-insensitive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Minus, Equals, KeypadPlus, KeypadMinus, KeypadEnter,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        Mouse0, Mouse1, Mouse2,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
        JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }
        public TouchPhase phase { get; }
    }

    public static class Input
    {
        static readonly HashSet<string> s_Pressed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<string> s_Released = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);

        // ---- set by the host ----
        /// <summary>Presses a key (a KeyCode name), a button ("A", "StartButton", ...) or "mouse0"/"mouse1" for the next frame.</summary>
        public static void Press(string keyOrButton) => s_Pressed.Add(keyOrButton);
        /// <summary>Lets a mouse button ("mouse0") go up in the next frame.</summary>
        public static void Release(string mouseButton) => s_Released.Add(mouseButton);
        /// <summary>Sets an axis ("Horizontal", "RightStickX", ...) for the next frame.</summary>
        public static void SetAxis(string name, float value) => s_Axes[name] = value;
        /// <summary>Clears this frame's presses and axes; the host calls it after each Engine.Step().</summary>
        public static void EndFrame() { s_Pressed.Clear(); s_Released.Clear(); s_Axes.Clear(); }
        /// <summary>Whether a game controller is plugged in (GetJoystickNames names one).</summary>
        public static bool GamepadConnected { get; set; }
        public static Vector3 mousePosition { get; set; }

        // ---- read by the game ----
        public static bool GetKeyDown(KeyCode key) => s_Pressed.Contains(key.ToString());
        public static bool GetKeyDown(string name) => s_Pressed.Contains(name);
        public static bool GetKey(KeyCode key) => GetKeyDown(key);
        public static bool GetKey(string name) => GetKeyDown(name);
        public static bool GetButtonDown(string buttonName) => s_Pressed.Contains(buttonName);
        public static bool GetButton(string buttonName) => GetButtonDown(buttonName);
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static string[] GetJoystickNames() => GamepadConnected ? new[] { "Controller (Gamepad)" } : new string[0];

        public static bool GetMouseButtonDown(int button) => s_Pressed.Contains("mouse" + button);
        public static bool GetMouseButton(int button) => GetMouseButtonDown(button);
        public static bool GetMouseButtonUp(int button) => s_Released.Contains("mouse" + button);
        public static bool mousePresent => true;
        public static Vector2 mouseScrollDelta => Vector2.zero;

        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => touches[index];
    }
}
