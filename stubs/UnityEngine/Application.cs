// Stand-in for Unity's UnityEngine.Application. Not Unity: persistentDataPath has a public setter
// (the host points it at a data folder).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Raised by Debug.Log, LogWarning and LogError (and so by MonoBehaviour.print).
        public static event LogCallback logMessageReceived;

        static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "com.example.woodpecker");

        // The folder exists when read, as on a device.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        public static string identifier { get { return "com.example.woodpecker"; } }

        public static int targetFrameRate { get; set; } = -1;

        public static bool isEditor { get { return false; } }

        internal static void CallLogCallback(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
                handler(condition, stackTrace, type);
        }
    }
}
