// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager. Scenes are builders the host
// registers (RegisterScene, not Unity's); EngineLoop applies a load at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static string s_Pending;

        // Host: the code that builds the scene's objects (messages wait until it returns).
        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

        // Takes effect at the end of the frame. Called outside a frame (the host loading the first
        // scene), it takes effect at the end of the next EngineLoop.Frame.
        public static void LoadScene(string sceneName) { s_Pending = sceneName; }
    }
}
