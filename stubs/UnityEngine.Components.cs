// Stand-in for the Unity engine (UnityEngine): time, prefs, input, application and the plain component
// holders (animator, rigidbody, colliders, camera, audio, particles). No physics, animation or rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// Values live in memory until Engine.Reset and are never written to disk, unlike Unity's
        /// PlayerPrefs.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public enum KeyCode { B, L, P }

    /// <summary>What the host's part pressed for the current frame; keys and clicks clear after it.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static readonly List<string> openedURLs = new List<string>();
        public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        public static void LoadLevel(int index) { Engine.pendingScene = index; Engine.pendingSceneName = Engine.buildScenes.ElementAtOrDefault(index) ?? ""; }
        public static void OpenURL(string url) => openedURLs.Add(url);
    }

    public static class Screen
    {
        public static int width = 1024, height = 576;
        public static bool fullScreen;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "IgnoreWallClipping" };
        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string property, Color color) => colors[property] = color;
        public Color GetColor(string property) => colors[property];
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>The state last asked for by Play.</summary>
        public string playing;
        public void SetBool(string parameter, bool value) => bools[parameter] = value;
        public bool GetBool(string parameter) => bools.TryGetValue(parameter, out bool v) && v;
        /// <summary>
        /// A trigger stays set until it is overwritten, while Unity's Animator clears it once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string parameter) => bools[parameter] = true;
        public void SetFloat(string parameter, float value) => floats[parameter] = value;
        public float GetFloat(string parameter) => floats.TryGetValue(parameter, out float v) ? v : 0;
        public void Play(string state) => playing = state;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag;
        public bool useGravity = true, isKinematic;

        static Vector3 Change(Vector3 force, ForceMode mode, float mass) =>
            mode == ForceMode.VelocityChange ? force : mode == ForceMode.Impulse ? force / mass :
            mode == ForceMode.Acceleration ? force * 0.02f : force / mass * 0.02f;
        /// <summary>
        /// Velocity changes at once, and nothing ever moves the body; Force and Acceleration assume
        /// a fixed 0.02 s step, so a force of (0,0,10) on mass 2 adds (0,0,0.1).
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity = velocity + Change(force, mode, mass);
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) =>
            angularVelocity = angularVelocity + Change(transform.rotation * torque, mode, mass);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Renderer : Component { public bool enabled = true; }
    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
    }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { public float height = 2; }

    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Engine.world.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>A ray from the camera through a screen point, for a pinhole camera of this field of view.</summary>
        public Ray ScreenPointToRay(Vector3 point)
        {
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            // The ray starts at the camera's position rather than on the near clip plane as in
            // Unity, and the point's z is ignored.
            var local = new Vector3((point.x / Screen.width * 2 - 1) * t * Screen.width / Screen.height, (point.y / Screen.height * 2 - 1) * t, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
