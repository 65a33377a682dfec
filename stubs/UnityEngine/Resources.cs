// Stand-in for Unity's UnityEngine.Resources: Load returns what the host registered under the path.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static Object Load(string path) { s_Assets.TryGetValue(path, out Object asset); return asset; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        // Host: stores an asset under a path (a GameObject becomes an asset, like a prefab).
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) go.m_Asset = true;
            s_Assets[path] = asset;
        }

        internal static void Reset() { s_Assets.Clear(); }
    }
}
