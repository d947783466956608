// Stands in for UnityEngine.Input, fed by Engine.PressKey and Engine.Swipe one frame at a time (no touches, no tilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public sealed class Input
    {
        sealed class FrameInput { public readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(); public bool down, held, up; public Vector3? pos; }

        static readonly List<FrameInput> queue = new List<FrameInput>();
        static FrameInput now = new FrameInput();
        static Vector3 mouse;

        public static bool GetKeyDown(KeyCode key) { return now.keys.Contains(key); }

        /// <summary>
        /// Only button 0 can ever report a press in this stub, while Unity also tracks the right
        /// and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && now.down; }

        public static bool GetMouseButton(int button) { return button == 0 && now.held; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && now.up; }

        public static Vector3 mousePosition { get { return mouse; } }

        /// <summary>
        /// This is always zero in this stub, unlike Unity, which reports the device accelerometer.
        /// </summary>
        public static Vector3 acceleration { get { return Vector3.zero; } }

        internal static bool Pending { get { return queue.Count > 0; } }

        static FrameInput At(int i)
        {
            while (queue.Count <= i) queue.Add(new FrameInput());
            return queue[i];
        }

        internal static void Press(KeyCode key) { At(0).keys.Add(key); }

        // button 0 down (and held) at from on one frame, released at to on the next
        internal static void Swipe(Vector2 from, Vector2 to)
        {
            int i = queue.FindLastIndex(f => f.pos != null) + 1;
            FrameInput a = At(i), b = At(i + 1);
            a.down = a.held = true;
            a.pos = new Vector3(from.x, from.y, 0);
            b.up = true;
            b.pos = new Vector3(to.x, to.y, 0);
        }

        internal static void NextFrame()
        {
            now = new FrameInput();
            if (queue.Count > 0) { now = queue[0]; queue.RemoveAt(0); }
            if (now.pos != null) mouse = now.pos.Value;
        }

        internal static void Clear()
        {
            queue.Clear();
            now = new FrameInput();
            mouse = Vector3.zero;
        }
    }
}
