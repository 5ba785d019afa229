// A stand-in for the Unity engine, not the engine: time, input, the device, the log and scene loading.
// The start sets the input and the device; the frame sets the time.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Input
    {
        public static bool mouseButton;
        public static Vector3 mousePosition;
        public static readonly Gyroscope gyro = new Gyroscope();
        private static bool _wasDown;

        public static bool GetMouseButton(int button) => mouseButton;

        // True only in the frame the button went down.
        public static bool GetMouseButtonDown(int button) => mouseButton && !_wasDown;

        internal static void EndFrame() {
            _wasDown = mouseButton;
        }
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope;
    }

    public static class Debug
    {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static bool isQuitting;

        public static void Quit() {
            isQuitting = true;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max) {
            this.min = min;
            this.max = max;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static int pending = -1;

        // The scene replaces the current one at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) {
            pending = sceneBuildIndex;
        }
    }
}
