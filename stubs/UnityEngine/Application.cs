// Stand-in for UnityEngine.Application and Screen (Unity engine stand-in).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum ScreenOrientation { Portrait = 1 }

    public static partial class Application
    {
        static string s_dataRoot;
        /// <summary>Stand-in setting: UNITY_DATA_PATH names the folder that holds persistent data; default a folder under the temp folder.</summary>
        static string DataRoot
        {
            get
            {
                if (s_dataRoot == null)
                {
                    s_dataRoot = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                    if (string.IsNullOrEmpty(s_dataRoot)) s_dataRoot = Path.Combine(Path.GetTempPath(), "GameData");
                    Directory.CreateDirectory(s_dataRoot);
                }
                return s_dataRoot;
            }
        }
        public static string persistentDataPath { get { string p = Path.Combine(DataRoot, "persistent"); Directory.CreateDirectory(p); return p; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        /// <summary>
        /// The URL is only logged in this stub, whereas Unity hands it to the system to open in a
        /// browser or app.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Engine.Quit(); }
    }

    public static partial class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get; set; } = 320f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

}
