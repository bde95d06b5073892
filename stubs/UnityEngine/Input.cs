// Stand-in for the Unity engine: Input (touches, mouse button 0, keys, axes, acceleration), fed by the host through UnityEngine.Hosting.HostInput.
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Menu = 319
    }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly Queue<(TouchPhase phase, Vector2 pos)> touchQueue = new Queue<(TouchPhase, Vector2)>();
        internal static readonly Queue<(bool down, Vector2 pos)> mouseQueue = new Queue<(bool, Vector2)>();
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> pendingAxes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] current = new Touch[0];
        static Vector2 lastTouch, mouse;
        static bool held, wasHeld;
        internal static Vector3 accel;

        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static Touch GetTouch(int index) => current[index];
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool anyKey => keys.Count > 0 || held || current.Length > 0;
        public static Vector3 acceleration => accel;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        // One queued touch and one queued mouse change per frame, so a press and release typed together still take two frames.
        internal static void BeginFrame()
        {
            if (touchQueue.Count > 0)
            {
                var (phase, pos) = touchQueue.Dequeue();
                var t = new Touch { position = pos, phase = phase, deltaPosition = phase == TouchPhase.Began ? Vector2.zero : pos - lastTouch };
                lastTouch = pos;
                current = new[] { t };
            }
            wasHeld = held;
            if (mouseQueue.Count > 0)
            {
                var (d, pos) = mouseQueue.Dequeue();
                held = d; mouse = pos;
            }
            keys.UnionWith(pendingKeys); pendingKeys.Clear();
            foreach (var a in pendingAxes) axes[a.Key] = a.Value;
            pendingAxes.Clear();
        }

        internal static void EndFrame()
        {
            current = new Touch[0];
            keys.Clear(); axes.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            touchQueue.Clear(); mouseQueue.Clear(); pendingKeys.Clear(); pendingAxes.Clear();
            held = wasHeld = false; mouse = lastTouch = Vector2.zero; accel = Vector3.zero;
        }
    }
}

namespace UnityEngine.Hosting
{
    /// <summary>Feeds UnityEngine.Input; each call is seen by the next Frame() (queued touches and mouse changes: one per frame).</summary>
    public static class HostInput
    {
        /// <summary>Touch 0 with this phase for one frame (Moved gets deltaPosition from the previous touch).</summary>
        public static void Touch(TouchPhase phase, Vector2 screenPos) => Input.touchQueue.Enqueue((phase, screenPos));
        /// <summary>Button 0 held or released from the next frame on.</summary>
        public static void MouseButton(bool down, Vector2 screenPos) => Input.mouseQueue.Enqueue((down, screenPos));
        /// <summary>GetKeyDown and anyKey true for the next frame.</summary>
        public static void Key(KeyCode key) => Input.pendingKeys.Add(key);
        /// <summary>Input.GetAxis(name) returns value for the next frame, e.g. "Mouse ScrollWheel".</summary>
        public static void Axis(string name, float value) => Input.pendingAxes[name] = value;
        public static Vector3 Acceleration { get => Input.accel; set => Input.accel = value; }
    }
}
