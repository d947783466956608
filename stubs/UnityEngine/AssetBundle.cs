// Stands in for UnityEngine.AssetBundle: a folder Assets/StreamingAssets/<name>.assetbundle/, one file per asset.
using System;
using System.IO;
using System.Linq;
using LitJson;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        readonly string folder;
        Object[] assets;

        internal AssetBundle(string folder)
        {
            this.folder = folder;
            name = Path.GetFileName(folder.TrimEnd('/'));
        }

        Object[] Assets()
        {
            if (assets == null)
                assets = Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Select(Read).Where(o => (object)o != null).ToArray();
            return assets;
        }

        // the asset is named after the file less its extension; the extension gives its kind
        static Object Read(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt":
                case ".json":
                    return new TextAsset(name, File.ReadAllBytes(file));
                case ".prefab":
                    string spec = File.ReadAllText(file);
                    GameObject g = Placeholder.Build(spec.Trim().Length == 0 ? null : JsonMapper.ToObject(spec), name);
                    g.name = name;
                    return g;
                case ".wav":
                case ".ogg":
                case ".mp3":
                    return AudioClip.FromBytes(name, File.ReadAllBytes(file));
                case ".png":
                case ".jpg":
                    Texture2D t = new Texture2D(2, 2) { name = name };
                    t.LoadImage(File.ReadAllBytes(file));
                    return t;
                case ".asset":
                    string json = File.ReadAllText(file);
                    Type type = Engine.FindType((string)JsonMapper.ToObject(json)["$type"]);
                    Object o = (Object)JsonMapper.ToObject(json, type);
                    o.name = name;
                    return o;
            }
            return null;
        }

        public Object Load(string name, Type type)
        {
            return Assets().FirstOrDefault(o => o.name == name && type.IsInstanceOfType(o));
        }

        public Object[] LoadAll() { return (Object[])Assets().Clone(); }

        public Object[] LoadAll(Type type) { return Assets().Where(type.IsInstanceOfType).ToArray(); }

        // true also destroys what was loaded from it
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && assets != null) foreach (Object o in assets) o.destroyed = true;
            assets = null;
            // Load after Unload reads the folder again in this stub, while an unloaded Unity
            // bundle loads nothing.
            destroyed = true;
        }
    }
}
