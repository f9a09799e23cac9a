// Stand-in for the Unity engine core: objects, components, transforms, value types, time, prefs, JSON;
// animation clips are blank placeholders of one second.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed, _pending;

        public virtual string name { get; set; }

        static bool IsNull(Object o) { return (object)o == null || o._destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        /// <summary>
        /// Equals compares references only, while Unity's Equals uses the same null-aware check as
        /// ==, so a destroyed object's Equals(null) is false here but true in Unity.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        // Marks for removal at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj._pending) return;
            obj._pending = true;
            EngineLoop._pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(g)) return;
            while (g.transform._parent != null) g = g.transform._parent.gameObject;
            g._keep = true;
        }

        public static GameObject Instantiate(GameObject original) { return Instantiate(original, null); }

        // Deep copy of the tree; references into the original tree point at the copies.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var comps = new List<Component>();
            GameObject copy = CopyTree(original, map, comps);
            // Every instance field declared below Component is copied, private ones included
            // unless marked NonSerialized, whereas Unity copies only public or SerializeField
            // fields.
            foreach (Component o in comps)
                for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(map[o], Remap(f.GetValue(o), map));
            copy.transform.Attach(parent);
            return copy;
        }

        static GameObject CopyTree(GameObject o, Dictionary<object, object> map, List<Component> comps)
        {
            // The copy keeps the original's name, where Unity appends (Clone); only local scale
            // and position are carried over.
            var c = new GameObject(o.name, false) { _activeSelf = o._activeSelf };
            c.transform.localScale = o.transform.localScale;
            c.transform.localPosition = o.transform.localPosition;
            map[o] = c;
            map[o.transform] = c.transform;
            foreach (Component oc in o._components)
            {
                if (oc is Transform) continue;
                var cc = (Component)Activator.CreateInstance(oc.GetType(), true);
                cc._go = c;
                c._components.Add(cc);
                map[oc] = cc;
                comps.Add(oc);
            }
            foreach (Transform ch in o.transform._children)
            {
                Transform t = CopyTree(ch.gameObject, map, comps).transform;
                t._parent = c.transform;
                c.transform._children.Add(t);
            }
            return c;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object c)) return c;
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) n.Add(Remap(x, map));
                return n;
            }
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true, _scene, _keep;
        readonly Transform _transform;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool scene)
        {
            this.name = name;
            _transform = new Transform { _go = this, _awoken = true };
            _components.Add(_transform);
            if (scene) EngineLoop.AddRoot(this);
        }

        public Transform transform { get { return _transform; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy { get { return !_destroyed && _activeSelf && (_transform._parent != null ? _transform._parent.gameObject.activeInHierarchy : _scene); } }
        internal bool activeChain { get { return _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeChain); } }

        public void SetActive(bool value)
        {
            // Deactivating only clears the flag here, while Unity also calls OnDisable on the
            // object's enabled behaviours.
            _activeSelf = value;
            if (value) Wake();
        }

        // Awake for components not awoken yet, once the object is active in the scene.
        internal void Wake()
        {
            foreach (Component c in _components.ToArray())
            {
                if (!activeInHierarchy) return;
                EngineLoop.Awake(c);
            }
            foreach (Transform t in _transform._children.ToArray())
                if (activeInHierarchy) t.gameObject.Wake();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (c is T t) return t;
            return default;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            _components.Add(c);
            if (activeInHierarchy) EngineLoop.Awake(c);
            return c;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            if (includeInactive || activeChain) Collect(l, includeInactive);
            return l.ToArray();
        }

        void Collect<T>(List<T> l, bool all)
        {
            foreach (Component c in _components)
                if (c is T t) l.Add(t);
            foreach (Transform ch in _transform._children)
                if (all || ch.gameObject._activeSelf) ch.gameObject.Collect(l, all);
        }

        // Calls the named method on every component having it.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in _components.ToArray())
            {
                if (c._destroyed) continue;
                MethodInfo m1 = EngineLoop.Find(c.GetType(), methodName, 1), m0 = EngineLoop.Find(c.GetType(), methodName, 0);
                // When no component has the method, nothing happens, unlike Unity's default
                // SendMessage, which logs an error when the message has no receiver.
                if (m1 != null && (value != null || m0 == null)) EngineLoop.Call(c, m1, value);
                else if (m0 != null) EngineLoop.Call(c, m0);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject _go;
        internal bool _awoken, _started;

        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go?.transform; } }
        public override string name { get { return _go?.name; } set { _go.name = value; } }
        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { _go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            MethodInfo m = EngineLoop.Find(GetType(), methodName, 0);
            if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else EngineLoop._invokes.Add(new EngineLoop.Invocation { _target = this, _method = m, _due = Time.time + time });
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localPosition { get; set; }
        public Transform parent { get { return _parent; } }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }
        public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t._children)
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                if ((t = next) is null) return null;
            }
            return t;
        }

        internal void Attach(Transform p)
        {
            _parent = p;
            if (p is null) EngineLoop.AddRoot(gameObject);
            else p._children.Add(this);
            gameObject.Wake();
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public sealed class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }

        // The first enabled camera on an active object in the scene.
        public static Camera main
        {
            get
            {
                // No tag is checked here, while Unity's Camera.main returns only an enabled camera
                // tagged MainCamera.
                foreach (GameObject r in EngineLoop._roots.ToArray())
                    foreach (Camera c in r.GetComponentsInChildren<Camera>(false))
                        if (c.enabled) return c;
                return null;
            }
        }
    }

    public class Animation : Behaviour
    {
        float _endTime = -1f;

        // Missing art: every clip is a blank placeholder that plays for one second of engine time.
        public bool Play(string animation)
        {
            Debug.Log("Animation.Play " + animation);
            _endTime = Time.time + 1f;
            return true;
        }

        public bool isPlaying { get { return Time.time < _endTime; } }
    }

    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class Application
    {
        static string _path;
        public static bool isMobilePlatform { get; set; }
        /// <summary>
        /// isMobilePlatform and isEditor can be set here and Reset restores them, while both are
        /// read-only in Unity.
        /// </summary>
        public static bool isEditor { get; set; } = true;

        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity's fixed, read-only path, each process or Reset gets a new empty
                // temporary folder, and the path can also be set.
                if (_path == null) _path = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"))).FullName;
                return _path;
            }
            set { _path = value; }
        }

        internal static void Reset()
        {
            isMobilePlatform = false;
            isEditor = true;
            _path = null;
        }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public sealed class Texture2D : Texture
    {
        static readonly byte[] _png = { 137, 80, 78, 71, 13, 10, 26, 10 };

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        // Takes the size from a PNG's IHDR chunk.
        public bool LoadImage(byte[] data)
        {
            // Only the size is read and no pixels are decoded, and JPEG data, which Unity's
            // LoadImage also accepts, gives false here.
            if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(_png) || Encoding.ASCII.GetString(data, 12, 4) != "IHDR") return false;
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
    }

    public struct Hash128 { }

    public class Debug
    {
        public static void Log(object message) { EngineLoop.Write(message); }
        /// <summary>
        /// LogError writes exactly as Log does, where Unity records the message as an error.
        /// </summary>
        public static void LogError(object message) { EngineLoop.Write(message); }
    }

    // In memory only.
    public class PlayerPrefs
    {
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static string GetString(string key, string defaultValue = "") { return _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { _values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { _values[key] = value; }
        public static void DeleteAll() { _values.Clear(); }
    }

    // Public fields only, as Unity writes them.
    public class JsonUtility
    {
        static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (!(info.Properties[i].AttributeProvider is FieldInfo f) || !f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute), false)) info.Properties.RemoveAt(i);
        }

        public static string ToJson(object obj) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), _options); }
    }
}
