// Stand-in for the Unity engine: Application (platform, scenes, data path, quit), Screen, Debug, LayerMask.
using System;
using System.IO;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform => Engine.Platform;

        /// <summary>Env BRICKS_DATA_DIR, else ~/.bricks/data; created on demand.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("BRICKS_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bricks", "data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>Loads at the start of the next frame.</summary>
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static void LoadLevel(int index) => LoadLevel(Engine.SceneName(index));
        public static int loadedLevel => Engine.CurrentSceneIndex;
        public static string loadedLevelName => Engine.CurrentScene;

        public static void Quit() { Engine.QuitRequested = true; Engine.Log("[quit]"); }
    }

    /// <summary>
    /// In this stub the screen size is fixed at 1080 by 1920. Unity reports the actual screen or
    /// window size in pixels.
    /// </summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message == null ? "Null" : message.ToString());
        public static void LogError(object message) => Log("ERROR: " + message);
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "Bricks"; names[9] = "FireBalls"; names[10] = "IndestructibleBricks"; names[11] = "Balls"; names[12] = "Walls"; names[13] = "Prizes";
        }
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
    }
}
