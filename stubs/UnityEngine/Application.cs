// Stand-ins for UnityEngine.Debug, Application, Screen, QualitySettings, SystemInfo and the
// immediate-mode GUI (GUI, GUIStyle, GUIStyleState, TextAnchor). Log lines go to Engine.Log,
// which the host prints; GUI draws nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Engine.Log.Add(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Engine.Log.Add("Warning: " + (message?.ToString() ?? "Null"));
        public static void LogError(object message) => Engine.Log.Add("Error: " + (message?.ToString() ?? "Null"));
        public static void LogException(Exception exception) => Engine.ReportException(exception);
    }

    public static class Application
    {
        /// <summary>
        /// Step ignores it: every frame lasts Engine.FrameTime, unlike Unity, where it sets the
        /// frame rate the player aims for.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Engine.Log.Add("OpenURL: " + url);
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class QualitySettings
    {
        static int s_Level = 2;
        public static void SetQualityLevel(int index) => s_Level = index;
        public static int GetQualityLevel() => s_Level;
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        /// <summary>
        /// Always Desktop here, unlike Unity, which reports the device the player runs on.
        /// </summary>
        public static DeviceType deviceType => DeviceType.Desktop;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
