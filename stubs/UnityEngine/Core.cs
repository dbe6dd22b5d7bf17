// Stand-in for UnityEngine's Time, Application, Screen and Debug: game time kept by the frame loop,
// the build's settings (the application id from the APP_IDENTIFIER environment variable), and the
// log on standard output.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
        internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage { English = 10 }

    public static class Application
    {
        public static string identifier = Environment.GetEnvironmentVariable("APP_IDENTIFIER") ?? "";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        // The link that started the game; none here.
        public static string absoluteURL = "";

        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

        // The player leaves the game: the scripts hear OnApplicationQuit, as when the game is closed.
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.SendToAll("OnApplicationQuit");
            Engine.QuitRequested = true;
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer = "";
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }
}
