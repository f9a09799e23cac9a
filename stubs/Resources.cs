// Stand-in for Unity's Resources folder: prefabs from .layout files, text assets from .txt files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string _text;

        internal TextAsset(string name, string text)
        {
            this.name = name;
            _text = text;
        }

        public string text { get { return _text; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Root, path);
            if (typeof(T) == typeof(GameObject))
            {
                if (_prefabs.TryGetValue(path, out GameObject p)) return p as T;
                if (!File.Exists(file + ".layout")) return null;
                return (_prefabs[path] = Build(File.ReadAllLines(file + ".layout"))) as T;
            }
            // Only a .txt file loads as a TextAsset in this stub, while Unity also loads text
            // assets from extensions such as .json, .xml, .bytes and .csv.
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".txt"))
                return new TextAsset(Path.GetFileName(path), File.ReadAllText(file + ".txt")) as T;
            return null;
        }

        // Layout: `Name : Component Component = label text`, two spaces per level, `-Name` starts inactive.
        static GameObject Build(string[] lines)
        {
            var stack = new List<GameObject>();
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0) continue;
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                string s = line.Trim(), text = null, comps = "";
                int i = s.IndexOf(" = ");
                if (i >= 0) { text = s.Substring(i + 3); s = s.Substring(0, i); }
                i = s.IndexOf(" : ");
                if (i >= 0) { comps = s.Substring(i + 3); s = s.Substring(0, i); }
                var go = new GameObject(s.TrimStart('-').Trim(), false) { _activeSelf = !s.StartsWith("-") };
                if (depth > stack.Count || (depth == 0 && stack.Count > 0)) throw new FormatException("Bad layout indent: " + line);
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth > 0)
                {
                    go.transform._parent = stack[depth - 1].transform;
                    stack[depth - 1].transform._children.Add(go.transform);
                }
                stack.Add(go);
                foreach (string c in comps.Split(' ', StringSplitOptions.RemoveEmptyEntries)) go.AddComponent(FindType(c));
                if (text != null) (go.GetComponent<UILabel>() ?? go.AddComponent<UILabel>()).text = text;
            }
            return stack.Count > 0 ? stack[0] : null;
        }

        // A component type by global or full name (UnityEngine's by short name); loads the dlls beside us if needed.
        static Type FindType(string n)
        {
            if (_types.TryGetValue(n, out Type found)) return found;
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType(n) ?? a.GetType("UnityEngine." + n);
                    if (t != null && typeof(Component).IsAssignableFrom(t)) return _types[n] = t;
                }
                var loaded = new HashSet<string>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) loaded.Add(a.GetName().Name);
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    if (!loaded.Contains(Path.GetFileNameWithoutExtension(dll)))
                        try { Assembly.LoadFrom(dll); } catch (Exception) { }
            }
            throw new TypeLoadException("Unknown component type in layout: " + n);
        }
    }
}
