// Stand-in of the Unity engine: canvases, audio, input and the Android bridges, which answer nothing a device would.
using System;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public static void ForceUpdateCanvases() { }
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unlike Unity, which returns the first enabled camera tagged MainCamera or null, this
        /// stub looks up an object named Main Camera. GameObject.Find and GetComponent here create
        /// whatever is missing, so it never gives null.
        /// </summary>
        public static Camera main { get { return GameObject.Find("Main Camera").GetComponent<Camera>(); } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip c) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public enum KeyCode { None = 0, Escape = 27, Home = 278 }
    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
    public struct LocationInfo { public float latitude; public float longitude; public float altitude; public float horizontalAccuracy; public float verticalAccuracy; public double timestamp; }
    public class LocationService
    {
        public bool isEnabledByUser { get { return false; } }
        public LocationServiceStatus status { get { return LocationServiceStatus.Stopped; } }
        public LocationInfo lastData { get { return new LocationInfo(); } }
        public void Start() { }
        public void Start(float a, float b) { }
        public void Stop() { }
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public Vector2 position; public Vector2 deltaPosition; public TouchPhase phase; }
    /// <summary>The device compass: its heading is whatever the Player's settings or a test set.</summary>
    public class Compass
    {
        public bool enabled { get; set; }
        public float magneticHeading { get; set; }
    }
    /// <summary>No renderer here: a screenshot captures nothing.</summary>
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) { }
    }
    public static class Input
    {
        /// <summary>Keys pressed this frame; the host presses Escape for the Android back key.</summary>
        public static KeyCode Pressed;
        /// <summary>
        /// GetKeyDown here stays true for as long as Pressed holds the key, where Unity gives true
        /// only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Pressed == key; }
        public static bool GetKey(KeyCode key) { return Pressed == key; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        /// <summary>
        /// No touch ever arrives here, so touchCount is always 0, where Unity counts the fingers on
        /// the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int i) { return new Touch(); }
        public static LocationService location { get; } = new LocationService();
        /// <summary>The accelerometer, in g: nothing moves the phone here, the host sets it.</summary>
        public static Vector3 acceleration;
        public static Compass compass { get; } = new Compass();
    }

    /// <summary>The Android bridges: no Java runs here, so calls answer nothing.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Nothing<T>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Nothing<T>(); }
        /// <summary>No answer: an empty string where Java returns a String, else the default.</summary>
        static T Nothing<T>() { return typeof(T) == typeof(string) ? (T)(object)"" : default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float h = 8) { } }
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }
    public static class SceneManager
    {
        /// <summary>
        /// The active scene is always named main and LoadScene does nothing in this stub, where
        /// Unity replaces the loaded scene.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { name = "main" }; }
        public static void LoadScene(string name) { }
        public static void LoadScene(int index) { }
    }
}

namespace UnityEngine
{
    /// <summary>A ping: every address answered here is on this machine, so it answers at once.</summary>
    public sealed class Ping
    {
        public Ping(string address) { ip = address; }
        public string ip { get; private set; }
        public bool isDone { get { return true; } }
        public int time { get { return 1; } }
        public void DestroyPing() { }
    }
}

// Named only in using lines.
namespace UnityEngine.Rendering { internal class NamespaceMarker { } }
