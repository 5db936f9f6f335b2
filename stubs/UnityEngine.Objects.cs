// Stand-in for the Unity engine (UnityEngine): objects, components, messages, coroutines and the frame
// loop. Unity itself cannot run here; this holds only what the scripts and the host's part call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        internal virtual bool IsGone => destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.IsGone, bNull = (object)b == null || b.IsGone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.pendingDestroy.Add(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).keptOnLoad = true;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Clone(original as GameObject ?? (original as Component).gameObject, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activate(copy);
            return copy as T ?? (Object)copy.GetComponent(original.GetType()) as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keptOnLoad;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.world.Add(this);
            Attach(new Transform());
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        /// <summary>
        /// This matches the exact name only, so a path such as "Parent/Child", which Unity's Find
        /// accepts, finds nothing.
        /// </summary>
        public static GameObject Find(string name) => Engine.world.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Engine.Tree(this).Where(g => g.activeInHierarchy).ToList();
            active = value;
            if (value) Engine.Activate(this);
            else foreach (var g in before) Engine.Deactivate(g);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type, true));
            Engine.FillSerialized(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.IsGone);
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found && found != null) return found;
            return default;
        }

        /// <summary>
        /// A method that no script has is skipped silently, whereas Unity's default SendMessage
        /// logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, methodName, value == null ? new object[0] : new[] { value }, true);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        bool removed;
        internal override bool IsGone => removed || destroyed || gameObject.destroyed;
        internal void Remove() => removed = true;

        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject.activeInHierarchy && awoken) Engine.Call(this, value ? "OnEnable" : "OnDisable", null, false);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) => (Coroutine)Engine.Call(this, methodName, null, true);
        public Coroutine StartCoroutine(string methodName, object value) => (Coroutine)Engine.Call(this, methodName, new[] { value }, true);
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        float resumeAt;
        internal bool done;
        internal Coroutine(IEnumerator routine) => this.routine = routine;

        internal void Tick() { if (!done && Time.time >= resumeAt) Step(); }
        internal void Step()
        {
            if (!routine.MoveNext()) { done = true; return; }
            // Any yield other than WaitForSeconds, including a nested Coroutine or IEnumerator,
            // resumes on the next frame, whereas Unity would wait for the nested routine to
            // finish.
            resumeAt = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 1e-6f);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    /// <summary>The host's part: the world, the frame loop and what Unity does between frames.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static int? pendingScene;
        internal static string pendingSceneName;
        /// <summary>Scene names in build order, as Unity's build settings list them; the host's part fills it.</summary>
        public static readonly List<string> buildScenes = new List<string>();
        static float fixedTime;

        /// <summary>Starts a fresh world: no objects, time at 0 and scale 1, empty prefs and input.</summary>
        public static void Reset()
        {
            world.Clear(); pendingDestroy.Clear(); pendingScene = null; fixedTime = 0;
            Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0;
            PlayerPrefs.ints.Clear();
            Input.keysDown.Clear(); Input.mouseButtonsDown.Clear(); Input.axes.Clear();
            Application.openedURLs.Clear();
            SceneManagement.SceneManager.active = new SceneManagement.Scene("", 0);
        }

        /// <summary>Runs frames of the given length until the given time has passed.</summary>
        public static void Run(float seconds, float frame = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frame) Frame(frame);
        }

        public static void Frame(float frame = 0.02f)
        {
            EndOfFrame();
            Time.deltaTime = frame * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Live()) if (!b.started) { b.started = true; Logged(() => Call(b, "Start", null, true)); }
            for (fixedTime += Time.deltaTime; fixedTime >= 0.02f - 1e-6f; fixedTime -= 0.02f)
                foreach (var b in Live()) Logged(() => Call(b, "FixedUpdate", null, false));
            foreach (var b in Live()) Logged(() => Call(b, "Update", null, false));
            foreach (var b in world.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().ToList())
            {
                foreach (var co in b.coroutines.ToList()) if (!b.IsGone && b.gameObject.activeInHierarchy) Logged(co.Tick);
                b.coroutines.RemoveAll(c => c.done);
            }
            foreach (var b in Live()) Logged(() => Call(b, "LateUpdate", null, false));
            Input.keysDown.Clear(); Input.mouseButtonsDown.Clear();
            EndOfFrame();
        }

        /// <summary>As Unity does, an exception from a script's frame message or coroutine step is logged and the frame goes on.</summary>
        static void Logged(Action message)
        {
            try { message(); }
            catch (Exception e) { Debug.Log(e); }
        }

        /// <summary>Destroys and scene loads take effect here; also before a frame, for calls the host made between frames.</summary>
        static void EndOfFrame()
        {
            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            if (pendingScene != null)
            {
                foreach (var g in world.ToList().Where(g => g.transform.parent == null && !g.keptOnLoad)) DestroyNow(g);
                // No objects are loaded for the new scene; only its name and build index are
                // recorded.
                SceneManagement.SceneManager.active = new SceneManagement.Scene(pendingSceneName, pendingScene.Value);
                pendingScene = null;
            }
        }

        static List<Behaviour> Live() => world.ToList().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.ToList()).OfType<Behaviour>().Where(b => b.enabled && !b.IsGone).ToList();

        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.IsGone) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null, false); }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null, true);
        }

        internal static void Activate(GameObject root)
        {
            foreach (var g in Tree(root).Where(g => g.activeInHierarchy).ToList())
                foreach (var c in g.components.ToList()) Wake(c);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var b in g.components.OfType<Behaviour>())
            {
                if (b.enabled && b.awoken) Call(b, "OnDisable", null, false);
                (b as MonoBehaviour)?.coroutines.Clear();
            }
        }

        internal static void DestroyNow(Object obj)
        {
            // Neither OnDisable nor OnDestroy is called for destroyed components or objects,
            // unlike in Unity.
            if (obj is Component c) { c.Remove(); (c as MonoBehaviour)?.coroutines.Clear(); return; }
            foreach (var g in Tree((GameObject)obj).ToList())
            {
                foreach (var b in g.components.OfType<MonoBehaviour>()) b.coroutines.Clear();
                g.destroyed = true;
                world.Remove(g);
            }
            ((GameObject)obj).transform.parent?.children.Remove(((GameObject)obj).transform);
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var copy = new GameObject(source.name + (parent == null ? "(Clone)" : "")) { tag = source.tag, layer = source.layer, active = source.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components.Skip(1))
            {
                // Fields are copied memberwise, so a field that points at an object inside the
                // original still points there in the copy, whereas Unity remaps such references to
                // the copy's own objects.
                var twin = (Component)c.CloneMembers();
                if (twin is MonoBehaviour m) m.coroutines = new List<Coroutine>();
                if (twin is Behaviour b) { b.awoken = false; b.started = false; }
                copy.Attach(twin);
            }
            foreach (var child in source.transform.children.ToList()) Clone(child.gameObject, copy.transform);
            return copy;
        }

        internal static object CloneMembers(this Object o) =>
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

        /// <summary>What Unity's serializer leaves in a new component: events made, arrays and lists empty, strings "".</summary>
        internal static void FillSerialized(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields of plain serializable classes are left null, though Unity's
                    // serializer would create them.
                    if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (typeof(Events.UnityEventBase).IsAssignableFrom(ft) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        /// <summary>Calls a message by name, any visibility; an IEnumerator result is started as a coroutine when asked.</summary>
        internal static object Call(Behaviour target, string method, object[] args, bool startRoutine)
        {
            MethodInfo m = null;
            int count = args?.Length ?? 0;
            for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
            if (m == null) return null;
            var ps = m.GetParameters();
            var values = args?.Select((a, i) => a is IConvertible && ps[i].ParameterType.IsPrimitive ? Convert.ChangeType(a, ps[i].ParameterType) : a).ToArray();
            object result;
            try { result = m.Invoke(target, values); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            return startRoutine && result is IEnumerator routine && target is MonoBehaviour mb ? mb.StartCoroutine(routine) : result;
        }
    }
}
