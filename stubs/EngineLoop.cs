// Stand-in for the Unity player loop and scene manager: frames, lifecycle calls, invokes, destroys; host API.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> _roots = new List<GameObject>();
        internal static readonly List<Object> _pendingDestroy = new List<Object>();
        internal static readonly List<Invocation> _invokes = new List<Invocation>();
        // By type, name and parameter count.
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        internal class Invocation
        {
            public MonoBehaviour _target;
            public MethodInfo _method;
            public float _due;
        }

        // Every Debug.Log line since the last Reset.
        public static List<string> Log { get; } = new List<string>();

        // One frame: Start, Update, due Invokes, then pending destroys.
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            var live = new List<MonoBehaviour>();
            foreach (GameObject r in _roots.ToArray()) Collect(r, live);
            foreach (MonoBehaviour m in live)
                if (Ready(m) && !m._started)
                {
                    m._started = true;
                    CallByName(m, "Start");
                }
            foreach (MonoBehaviour m in live)
                if (Ready(m) && m._started) CallByName(m, "Update");
            // Due ones by due time; equal times keep their order.
            var due = new List<Invocation>();
            foreach (Invocation i in _invokes)
            {
                if (i._due > Time.time + 1e-4f) continue;
                int at = due.Count;
                while (at > 0 && due[at - 1]._due > i._due) at--;
                due.Insert(at, i);
            }
            foreach (Invocation i in due)
                if (_invokes.Remove(i) && !i._target._destroyed) Call(i._target, i._method);
            while (_pendingDestroy.Count > 0)
            {
                Object[] p = _pendingDestroy.ToArray();
                _pendingDestroy.Clear();
                foreach (Object o in p) Kill(o);
            }
        }

        // Back to an empty engine: no objects, time, prefs, invokes, log, scene or service state.
        public static void Reset()
        {
            foreach (GameObject r in _roots.ToArray()) Kill(r);
            foreach (GameObject p in Resources._prefabs.Values) Kill(p);
            Resources._prefabs.Clear();
            _roots.Clear();
            _pendingDestroy.Clear();
            _invokes.Clear();
            lock (Log) Log.Clear();
            Time.time = Time.deltaTime = 0;
            PlayerPrefs.DeleteAll();
            SceneManager._active = "";
            Application.Reset();
            UniAndroidPermission._granted.Clear();
            UniAndroidPermission._allowRequest = true;
        }

        static void Collect(GameObject g, List<MonoBehaviour> l)
        {
            if (!g._activeSelf) return;
            foreach (Component c in g._components)
                if (c is MonoBehaviour m) l.Add(m);
            foreach (Transform t in g.transform._children) Collect(t.gameObject, l);
        }

        static bool Ready(MonoBehaviour m)
        {
            return !m._destroyed && m._awoken && m.enabled && m.gameObject.activeInHierarchy;
        }

        internal static void AddRoot(GameObject g)
        {
            g._scene = true;
            _roots.Add(g);
        }

        internal static void Awake(Component c)
        {
            if (c._awoken || c._destroyed) return;
            c._awoken = true;
            CallByName(c, "Awake");
        }

        // Removes at once and sets the fake null (children and components too).
        internal static void Kill(Object o)
        {
            if (o._destroyed) return;
            if (o is Transform tr) o = tr.gameObject;
            if (o is GameObject g)
            {
                Transform t = g.transform;
                if (t._parent != null) t._parent._children.Remove(t);
                else if (g._scene) _roots.Remove(g);
                MarkDead(g);
            }
            else if (o is Component c)
            {
                c.gameObject._components.Remove(c);
                c._destroyed = true;
            }
            else o._destroyed = true;
        }

        static void MarkDead(GameObject g)
        {
            g._destroyed = true;
            g._scene = false;
            foreach (Component c in g._components) c._destroyed = true;
            foreach (Transform t in g.transform._children) MarkDead(t.gameObject);
        }

        // A method by name and parameter count, any visibility, on the type or its bases.
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + parameters;
            if (_methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == name && x.GetParameters().Length == parameters && !x.IsGenericMethodDefinition)
                    {
                        m = x;
                        break;
                    }
            return _methods[key] = m;
        }

        internal static void Call(object target, MethodInfo m, params object[] args)
        {
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void CallByName(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name, 0);
            if (m != null) Call(c, m);
        }

        internal static void Write(object message)
        {
            string s = message?.ToString() ?? "Null";
            Console.WriteLine(s);
            lock (Log) Log.Add(s);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string _name;
        public string name { get { return _name; } }
    }

    public class SceneManager
    {
        internal static string _active = "";

        public static Scene GetActiveScene() { return new Scene { _name = _active }; }

        // Drops the scene's objects at once (not DontDestroyOnLoad ones), then builds Scenes/<name>.layout.
        public static void LoadScene(string sceneName)
        {
            // Unity finishes LoadScene in the next frame; here the old objects are destroyed and
            // the new ones built during the call itself.
            foreach (GameObject r in EngineLoop._roots.ToArray())
                if (!r._keep) EngineLoop.Kill(r);
            _active = sceneName;
            GameObject layout = Resources.Load<GameObject>("Scenes/" + sceneName);
            // Unity reports an error for a scene that is not in the build settings; here a name
            // with no layout resource just leaves an empty scene.
            if (layout != null) Object.Instantiate(layout);
        }
    }
}
