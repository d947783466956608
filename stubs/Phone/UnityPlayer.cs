// Stands in for the phone: the Android Java class com.unity3d.player.UnityPlayer, whose currentActivity the game reaches through AndroidJavaClass.
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();
    }
}
