// Stand-in for the game engine's Input: the host has no touch screen, keyboard, mouse or motion sensors wired in, so nothing is pressed.
namespace UnityEngine
{
    public class Input
    {
        private static readonly Gyroscope s_Gyro = new Gyroscope();

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentException("Index out of bounds.");
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static Vector3 acceleration
        {
            get { return Vector3.zero; }
        }

        public static Gyroscope gyro
        {
            get { return s_Gyro; }
        }

        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyDown(string name) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static bool GetButton(string buttonName) => false;
        public static float GetAxis(string axisName) => 0f;
    }

    public class Gyroscope
    {
        /// <summary>
        /// enabled is a plain field in this stub, so setting it switches nothing on, while in the
        /// engine it turns the device's gyroscope on or off.
        /// </summary>
        public bool enabled;
        public float updateInterval = 0.0167f;

        public Vector3 gravity
        {
            // Always straight down with unit length, whatever enabled holds, while the engine
            // reports the gravity measured by the device's sensors.
            get { return new Vector3(0f, -1f, 0f); }
        }

        public Vector3 rotationRate
        {
            get { return Vector3.zero; }
        }

        public Vector3 userAcceleration
        {
            get { return Vector3.zero; }
        }
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>
    /// Only these three of the engine's key codes exist in this stub, with the same values the
    /// engine gives them.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Home = 278
    }
}
