// Stands in for UnityEngine.Time: the game clock that Engine.Step advances (0.02 s a frame).
using System;

namespace UnityEngine
{
    public sealed class Time
    {
        static float scale = 1;

        public static float deltaTime { get; private set; }

        public static float smoothDeltaTime { get { return deltaTime; } }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time { get { return (float)Engine.clock; } }

        public static float realtimeSinceStartup { get { return (float)Engine.realClock; } }

        public static int frameCount { get; private set; }

        public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }

        internal static void Set(int frame, float delta)
        {
            frameCount = frame;
            deltaTime = delta;
        }
    }
}
