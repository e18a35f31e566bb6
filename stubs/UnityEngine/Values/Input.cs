// Stand-in for UnityEngine.Input (with Touch and the location service): a device with no
// keyboard, mouse or touch input and the location service off.
using System;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly LocationService s_Location = new LocationService();

        public static Vector3 mousePosition => Vector3.zero;
        public static int touchCount => 0;
        public static LocationService location => s_Location;

        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static float GetAxis(string axisName) => 0f;

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public enum LocationServiceStatus
    {
        Stopped,
        Initializing,
        Running,
        Failed
    }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    // No location hardware: the user has not enabled it, and Start leaves the service stopped.
    public class LocationService
    {
        public bool isEnabledByUser => false;
        public LocationServiceStatus status { get; private set; } = LocationServiceStatus.Stopped;
        public LocationInfo lastData => default;

        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { status = LocationServiceStatus.Stopped; }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }
}
