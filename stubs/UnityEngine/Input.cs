// Stand-in of the Unity engine: touch and tilt input, set by the start from its commands.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();

        /// <summary>The device's tilt; the start sets it.</summary>
        public static Vector3 acceleration { get; set; }

        /// <summary>The touches of the coming frames (the start sets them).</summary>
        public static void SetTouches(params Touch[] list)
        {
            touches.Clear();
            if (list != null) touches.AddRange(list);
        }

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];

        internal static void Clear()
        {
            touches.Clear();
            acceleration = Vector3.zero;
        }
    }
}
