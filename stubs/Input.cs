// Stand-in of the game engine's touch input (UnityEngine): the touches that the host set for this frame.
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }
        public static Touch[] touches => World.touches.ToArray();
        public static int touchCount => World.touches.Count;
    }
}
