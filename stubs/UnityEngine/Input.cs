// Stand-in for the Unity engine (UnityEngine): Input, Touch, TouchPhase and KeyCode. The host queues a
// tap or a key with Input.Tap / Input.PressKey (not Unity API); it is seen during the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        static readonly List<Touch> pendingTouches = new List<Touch>();
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static Touch[] frameTouches = new Touch[0];
        static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();

        public static int touchCount
        {
            get { return frameTouches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])frameTouches.Clone(); }
        }

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return frameKeys.Contains(key);
        }

        // A touch that begins in the next frame at this screen position.
        public static void Tap(Vector2 position)
        {
            Touch t = new Touch();
            t.position = position;
            t.phase = TouchPhase.Began;
            pendingTouches.Add(t);
        }

        // The key goes down in the next frame.
        public static void PressKey(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        // The mouse stays where the last tap was.
        internal static void BeginFrame()
        {
            frameTouches = pendingTouches.ToArray();
            pendingTouches.Clear();
            frameKeys = new HashSet<KeyCode>(pendingKeys);
            pendingKeys.Clear();
            if (frameTouches.Length > 0)
            {
                Vector2 p = frameTouches[frameTouches.Length - 1].position;
                mousePosition = new Vector3(p.x, p.y, 0f);
            }
        }

        internal static void EndFrame()
        {
            frameTouches = new Touch[0];
            frameKeys.Clear();
        }

        internal static void Reset()
        {
            pendingTouches.Clear();
            pendingKeys.Clear();
            EndFrame();
            mousePosition = new Vector3(0f, 0f, 0f);
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
