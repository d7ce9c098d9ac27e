// Stand-in for the Unity engine: Application, Screen, Handheld and the splash screen (the platform the game runs on).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every log line (exceptions included).</summary>
        public static event LogCallback logMessageReceived;

        public static string productName => "Game";

        /// <summary>The folder named by GAME_DATA_DIR, else "Game" under the user's local application data; made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    folder = Path.Combine(string.IsNullOrEmpty(local) ? AppContext.BaseDirectory : local, "Game");
                }
                folder = Path.GetFullPath(folder);
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Open URL: " + url);
        }

        /// <summary>Asks the host to end its loop.</summary>
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null)
            {
                return;
            }
            foreach (LogCallback handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(condition, stackTrace, type);
                }
                catch (Exception exception)
                {
                    Console.Out.WriteLine("Exception: " + exception);
                }
            }
        }
    }

    /// <summary>A portrait phone screen.</summary>
    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;

        public static float dpi => 420f;

        public static Rect safeArea => new Rect(0f, 0f, width, height);
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Vibrate");
        }
    }
}

namespace UnityEngine.Rendering
{
    public static class SplashScreen
    {
        public static bool isFinished => true;
    }
}
