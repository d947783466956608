// Stands in for UnityEngine.Resources: prefab paths resolve to placeholders built from Assets/prefabs.json.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public sealed class Resources
    {
        static JsonData specs;
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        // the same inactive template for a path each time (Instantiate copies it); unknown path → null
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return null;
            GameObject g;
            if (loaded.TryGetValue(path, out g)) return g;
            if (specs == null)
            {
                string file = Path.Combine(Engine.AssetsPath, "prefabs.json");
                specs = File.Exists(file) ? JsonMapper.ToObject(File.ReadAllText(file)) : new JsonData();
            }
            if (!specs.IsObject || !specs.ContainsKey(path)) return null;
            return loaded[path] = Placeholder.Build(specs[path], path.Substring(path.LastIndexOf('/') + 1));
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }

        internal static void Clear()
        {
            specs = null;
            loaded.Clear();
        }
    }
}
