// Stands in for UnityEngine.Application: an Android player whose folders and levels come from Engine.
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public sealed class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isEditor { get { return false; } }

        public static string loadedLevelName { get; internal set; } = "";

        public static string streamingAssetsPath { get { return Engine.AssetsPath + "/StreamingAssets"; } }

        public static string persistentDataPath { get { Directory.CreateDirectory(Engine.PersistentPath); return Engine.PersistentPath; } }

        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static void Quit() { Engine.QuitRequested = true; }

        // the scene swaps (as Engine.LoadScene) once progress reached 0.9 and allowSceneActivation is true
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation { scene = levelName };
            Engine.loads.Add(op);
            return op;
        }
    }
}
