// Stand-in for the Unity engine's services: Debug, Application, PlayerPrefs, Time, Screen, Input, SceneManager,
// Resources, cameras and physics. Input and the location service are set by Host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Host.Output(message?.ToString() ?? "Null");
        public static void LogError(object message) => Host.Output("Error: " + message);
    }

    public static class Application
    {
        public static bool isEditor => Host.isEditor;
        /// <summary>
        /// Only prints the address; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) => Host.Output("OpenURL " + url);

        /// <summary>
        /// Unlike Unity, which ignores Quit in the editor, this sets a flag that stops Host.Run
        /// before its next frame.
        /// </summary>
        public static void Quit()
        {
            Host.Output("Application.Quit");
            Host.quitRequested = true;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, unlike Unity's PlayerPrefs, which are saved on the device;
        /// Host.Reset clears them.
        /// </summary>
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) => Prefs(nameof(HasKey)).ContainsKey(key);
        public static void DeleteKey(string key) => Prefs(nameof(DeleteKey)).Remove(key);
        public static void SetInt(string key, int value) => Prefs(nameof(SetInt))[key] = value;
        public static void SetString(string key, string value) => Prefs(nameof(SetString))[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Prefs(nameof(GetInt)).TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs(nameof(GetString)).TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        private static Dictionary<string, object> Prefs(string method) => Host.constructing == 0 ? prefs : throw new UnityException(method
            + " is not allowed to be called from a MonoBehaviour constructor (or instance field initializer), call it in Awake or Start instead.");
    }

    public static class Time
    {
        /// <summary>
        /// Advances by the fixed 0.05 s per frame, not by real time, so after 20 frames it reads 1.
        /// </summary>
        public static float time => (float)Host.time;
        public static float deltaTime => Host.deltaTime;
        public static float smoothDeltaTime => Host.deltaTime;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    public class LocationService
    {
        public bool isEnabledByUser => Host.gpsEnabled;
        public LocationServiceStatus status { get; internal set; }
        public LocationInfo lastData => new LocationInfo { latitude = Host.gpsLat, longitude = Host.gpsLon };

        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
            if (isEnabledByUser && status != LocationServiceStatus.Running) status = LocationServiceStatus.Initializing;
        }

        public void Stop() => status = LocationServiceStatus.Stopped;
    }

    public static class Input
    {
        public static LocationService location { get; } = new LocationService();
        public static int touchCount => Host.touches.Count;
        public static Touch GetTouch(int index) => Host.touches[index];
        /// <summary>
        /// Stays true for as long as the host keeps the key in keysDown, not only in the frame it
        /// was pressed as in Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
    }

    public static class Resources
    {
        /// <summary>
        /// Matches the path against the exact name of an object the host put in resources, not
        /// against a file in a Resources folder.
        /// </summary>
        public static Object Load(string path) => Host.resources.FirstOrDefault(r => r.name == path);
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// Takes the first enabled camera on an active object, with no MainCamera tag check as in
        /// Unity.
        /// </summary>
        public static Camera main => Host.objects.Where(o => o.activeInHierarchy && !o.pendingDestroy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((position.x / Screen.width * 2 - 1) * h * aspect, (position.y / Screen.height * 2 - 1) * h, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    public class Collider : Component
    {
        internal virtual bool Raycast(Ray ray, out float distance) { distance = 0; return false; }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public int direction { get; set; } = 1;

        internal override bool Raycast(Ray ray, out float distance)
        {
            Vector3 s = transform.lossyScale, axis = direction == 0 ? new Vector3(1, 0, 0) : direction == 1 ? Vector3.up : Vector3.forward;
            float[] scales = { Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z) };
            float r = radius * scales.Where((_, i) => i != direction).Max();
            float half = Math.Max(0, height * scales[direction] / 2 - r);
            Vector3 c = transform.position + transform.rotation * Vector3.Scale(s, center), d = transform.rotation * axis;
            distance = Intersect(ray, c - d * half, c + d * half, r);
            return distance >= 0;
        }

        // Ray against the capsule around segment a-b: its side, else the nearer end sphere; -1 for a miss.
        private static float Intersect(Ray ray, Vector3 a, Vector3 b, float r)
        {
            Vector3 ba = b - a, oa = ray.origin - a, u = ray.direction, oc = oa;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, u), baoa = Vector3.Dot(ba, oa);
            if (baba > 1e-9f)
            {
                float k2 = baba - bard * bard, k1 = baba * Vector3.Dot(oa, u) - baoa * bard;
                float side = k1 * k1 - k2 * (baba * Vector3.Dot(oa, oa) - baoa * baoa - r * r * baba);
                if (side < 0) return -1;
                float t = (-k1 - (float)Math.Sqrt(side)) / k2, y = baoa + t * bard;
                if (y > 0 && y < baba) return t >= 0 ? t : -1;
                if (y >= baba) oc = ray.origin - b;
            }
            float bs = Vector3.Dot(u, oc), hs = bs * bs - Vector3.Dot(oc, oc) + r * r;
            float ts = hs >= 0 ? -bs - (float)Math.Sqrt(hs) : -1;
            return ts >= 0 ? ts : -1;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Only capsule colliders can be hit and layers are ignored. On equal distance the later
        /// collider wins, because the test is &lt;=.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (GameObject o in Host.objects.Where(o => o.activeInHierarchy && !o.pendingDestroy).ToList())
            {
                foreach (Collider c in o.components.OfType<Collider>())
                {
                    if (c.Raycast(ray, out float d) && d <= best)
                    {
                        best = d;
                        hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame, as Unity does.
        public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex);
    }
}
