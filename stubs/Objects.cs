// A plain stand-in for the game engine: objects, components, transforms, Instantiate and Destroy,
// and messages called by name, written from what src/ needs of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        internal virtual bool Alive => !destroyed;

        // A destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b) {
            bool aNull = (object)a == null || !a.Alive, bNull = (object)b == null || !b.Alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object {
            Transform t = Engine.RootOf(original);
            return Instantiate(original, t.position, t.rotation);
        }

        // Copies the whole hierarchy; references that led into it point at the copy.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            foreach (var pair in map)
                if (pair.Key is Component c) Engine.CopyFields(c, (Component)pair.Value, map);
            Engine.Wake(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.MarkForDestroy(obj, Time.time + t); }
    }

    public sealed class GameObject : Object {
        public string name { get; set; }
        public int layer;
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            if (activeSelf == value) return;
            var before = Engine.ActiveIn(this);
            activeSelf = value;
            Engine.ActiveChanged(this, before);
        }

        /// <summary>
        /// Compares the strings only, so a tag that is not defined gives false here, unlike Unity,
        /// which reports an error for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component {
            T c = Activator.CreateInstance<T>();
            Attach(c);
            if (activeInHierarchy && !Engine.loading) Engine.Enable(c);
            return c;
        }
        internal void Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Engine.Subtree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) {
                    T c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options) {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            bool received = false;
            for (Transform t = transform; t != null; t = t.parent) received |= Engine.Send(t.gameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public string name => gameObject.name;
        internal override bool Alive => !destroyed && gameObject != null && gameObject.Alive;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessageUpwards(methodName, value, options);
    }

    /// <summary>
    /// This stub has no enabled flag, so every behaviour on an active object gets Start and the
    /// update calls, unlike Unity, which skips disabled behaviours for these.
    /// </summary>
    public class MonoBehaviour : Component {
        internal bool awoken, started;
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        // Setting the parent keeps the world pose.
        public Transform parent {
            get => parentTransform;
            set {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                var before = Engine.ActiveIn(gameObject);
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
                Engine.ActiveChanged(gameObject, before);
            }
        }

        public Vector3 position {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set {
                if (parent == null) {
                    localPosition = value;
                    return;
                }
                Vector3 s = parent.lossyScale, v = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }
        public Quaternion rotation {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>
        /// TransformPoint is internal in this stub, though it is public in Unity.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p) => position + TransformVector(p);
        public Vector3 TransformVector(Vector3 v) => rotation * Vector3.Scale(lossyScale, v);
        public Vector3 TransformDirection(Vector3 v) => rotation * v;
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
    }

    // The host's side of the stand-in: the scene, its frames and the messages.
    public static class Engine {
        public const float FixedStep = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        static readonly Dictionary<Object, float> doomed = new Dictionary<Object, float>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null).ToList();

        // Empties the scene and sets the clock, input and random numbers back to their start.
        public static void Reset() {
            objects = new List<GameObject>();
            doomed.Clear();
            Physics.Reset();
            Time.time = 0f;
            Time.frameCount = 0;
            Input.Reset();
            Random.InitState(1);
        }

        // Builds a scene as a scene file would load: no messages until it is all wired, then
        // Awake and OnEnable for every active object.
        public static void Load(Action build) {
            loading = true;
            try {
                build();
            } finally {
                loading = false;
            }
            foreach (GameObject g in objects.ToList())
                if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Enable(c);
        }

        // One frame of FixedStep seconds.
        public static void Step() {
            Time.time = Time.frameCount++ * FixedStep;
            Input.NextFrame();
            // Each frame runs exactly one FixedUpdate and one physics step, unlike Unity, which
            // runs as many fixed steps as the elapsed time needs, possibly none.
            Call("FixedUpdate");
            Physics.Step();
            Call("Update");
            Call("LateUpdate");
            foreach (var pair in doomed.Where(p => p.Value <= Time.time).ToList()) {
                doomed.Remove(pair.Key);
                Kill(pair.Key);
            }
        }

        static void Call(string message) {
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live)
                if (!b.started && b.Alive && b.gameObject.activeInHierarchy) {
                    b.started = true;
                    Invoke(b, "Start");
                }
            foreach (MonoBehaviour b in live)
                if (b.Alive && b.gameObject.activeInHierarchy) Invoke(b, message);
        }

        // The most derived method of that name, whatever its access.
        static MethodInfo Find(Type type, string name, int arity) {
            if (methods.TryGetValue((type, name, arity), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == arity);
            return methods[(type, name, arity)] = m;
        }

        internal static bool Invoke(MonoBehaviour b, string name, params object[] args) {
            MethodInfo m = Find(b.GetType(), name, args.Length);
            if (m == null || (args.Length == 1 && args[0] != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])))
                return false;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        internal static bool Send(GameObject g, string name, object value) {
            bool received = false;
            if (g.activeInHierarchy)
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) received |= Invoke(b, name, value);
            return received;
        }

        internal static void Enable(Component c) {
            if (!(c is MonoBehaviour b) || !b.Alive) return;
            if (!b.awoken) {
                b.awoken = true;
                Invoke(b, "Awake");
            }
            Invoke(b, "OnEnable");
        }

        // The objects of a tree that are active now, to hand to ActiveChanged after a change.
        internal static HashSet<GameObject> ActiveIn(GameObject root) => new HashSet<GameObject>(Subtree(root).Where(g => g.activeInHierarchy));

        internal static void ActiveChanged(GameObject root, HashSet<GameObject> before) {
            if (loading) return;
            foreach (GameObject g in Subtree(root)) {
                bool was = before.Contains(g), now = g.activeInHierarchy;
                if (was == now) continue;
                foreach (Component c in g.components.ToList()) {
                    if (now) Enable(c);
                    else if (c is MonoBehaviour b && b.Alive) Invoke(b, "OnDisable");
                }
            }
        }

        internal static void Wake(GameObject root) {
            ActiveChanged(root, new HashSet<GameObject>());
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g) {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Subtree(c.gameObject)) yield return d;
        }

        internal static Transform RootOf(Object o) => o is GameObject g ? g.transform : ((Component)o).transform;

        internal static void MarkForDestroy(Object o, float when) {
            if ((object)o == null) return;
            if (!doomed.TryGetValue(o, out float old) || when < old) doomed[o] = when;
        }

        static void Kill(Object o) {
            if (!o.Alive) return;
            if (o is GameObject g) {
                g.SetActive(false);
                foreach (GameObject d in Subtree(g).ToList()) {
                    d.destroyed = true;
                    foreach (Component c in d.components) c.destroyed = true;
                    objects.Remove(d);
                }
                g.transform.parent?.children.Remove(g.transform);
            } else {
                Component c = (Component)o;
                if (c is MonoBehaviour b && c.gameObject.activeInHierarchy) Invoke(b, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        // A new object for every object of the tree and a new component for every component.
        internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
            var g = new GameObject(src.name) { layer = src.layer, tag = src.tag, activeSelf = src.activeSelf };
            map[src] = g;
            map[src.transform] = g.transform;
            if (parent != null) { g.transform.parent = parent; }
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components) {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        // Public fields are copied as a scene file keeps them: values, object references (pointed
        // into the copy where they led into the original), arrays and lists of these.
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            if (from is Transform) return;
            // Only public fields that are not readonly are copied, and only values, strings,
            // engine objects, and arrays or List<T> of these. Unity also copies fields marked
            // SerializeField and fields of serializable classes, which keep their constructor
            // defaults in the copy here.
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                if (f.IsInitOnly || !Kept(f.FieldType)) continue;
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static bool Kept(Type t) {
            if (t.IsArray) return Kept(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Kept(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }

        static object Remap(object v, Dictionary<Object, Object> map) {
            switch (v) {
                case Object o: return map.TryGetValue(o, out Object n) ? n : o;
                case Array a:
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                    return copy;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) list.Add(Remap(e, map));
                    return list;
                default: return v;
            }
        }
    }

    public static class Time {
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime always equals FixedStep, in Update as well. In Unity it is the measured frame
        /// time outside FixedUpdate.
        /// </summary>
        public static float deltaTime => Engine.FixedStep;
        internal static int frameCount;
    }

    // The host sets values by name; a frame reads the values set before it began.
    public static class Input {
        static readonly Dictionary<string, float> set = new Dictionary<string, float>();
        static Dictionary<string, float> now = new Dictionary<string, float>(), last = new Dictionary<string, float>();

        public static void Set(string name, float value) { set[name] = value; }
        internal static void Reset() {
            set.Clear();
            now.Clear();
            last.Clear();
        }
        internal static void NextFrame() {
            last = now;
            now = new Dictionary<string, float>(set);
        }

        /// <summary>
        /// Gives the value set by the host with no smoothing, unlike Unity, where keyboard axes
        /// move toward their target over time.
        /// </summary>
        public static float GetAxis(string name) => now.TryGetValue(name, out float v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static bool GetButton(string name) => GetAxis(name) != 0f;
        public static bool GetButtonDown(string name) => GetButton(name) && !(last.TryGetValue(name, out float v) && v != 0f);
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine($"[{Time.time:0.00}] {message}"); }
        public static void LogError(object message) { Console.WriteLine($"[{Time.time:0.00}] error: {message}"); }
        /// <summary>
        /// Empty body: nothing is drawn, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class Material : Object {
        public Color color;
        /// <summary>
        /// The property name is ignored and the main color is always set, unlike Unity, which sets
        /// the named shader property.
        /// </summary>
        public void SetColor(string property, Color value) { color = value; }
    }

    public class Renderer : Component {
        public Material sharedMaterial;
        bool own;
        // The getter gives this renderer its own copy of the material.
        public Material material {
            get {
                if (!own) {
                    sharedMaterial = new Material { color = sharedMaterial?.color ?? default };
                    own = true;
                }
                return sharedMaterial;
            }
            set {
                sharedMaterial = value;
                own = false;
            }
        }
    }

    public class LineRenderer : Renderer {
        public Vector3[] positions = new Vector3[0];
        /// <summary>
        /// Empty body: the widths are not kept, unlike Unity, which applies them to the line.
        /// </summary>
        public void SetWidth(float start, float end) { }
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Camera : Component {
        public Rect rect = new Rect(0, 0, 1, 1);
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
    }
}
