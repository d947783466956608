// Stands in for UnityEngine.TextAsset: a text file of an asset bundle.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }

        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

        internal TextAsset(string name, byte[] bytes) { this.name = name; this.bytes = bytes; }
    }
}
