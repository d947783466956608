// Stands in for UnityEngine.ScriptableObject: a data object (asset bundles hold them as JSON .asset files).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
