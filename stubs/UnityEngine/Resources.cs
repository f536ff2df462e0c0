// Stand-in for Unity's Resources and assets: reads the game's Resources folder from the build
// output by file type, and builds prefabs from their plain-text form (see DESIGN.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            Object asset;
            if (s_Cache.TryGetValue(path, out asset))
            {
                return asset;
            }
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = null;
            if (Directory.Exists(dir))
            {
                foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                {
                    if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                    {
                        file = f;
                    }
                }
            }
            if (file == null)
            {
                return null;
            }
            asset = LoadFile(file, null);
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                // ScriptableObjects are never cached, so each load reads the file again and
                // returns a new instance; Unity returns the same loaded asset on every call for a
                // path.
                if (!(asset is ScriptableObject))
                {
                    s_Cache[path] = asset;
                }
            }
            return asset;
        }

        public static Object Load(string path, Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // A ScriptableObject type is looked for only as a .json file at the path, and it
                // bypasses the cache, so each call builds a new instance; Unity returns the one
                // loaded asset whatever the file type.
                string file = Path.Combine(Root, path + ".json");
                return File.Exists(file) ? LoadFile(file, type) : null;
            }
            Object asset = Load(path);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            // The asset is fully loaded before the request is returned; Unity's LoadAsync loads in
            // the background, so its request can still be pending when returned.
            return new ResourceRequest { m_Asset = Load(path) };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing and leaves s_Cache as it is; Unity frees assets that nothing
            // references any more.
            return new AsyncOperation();
        }

        static Object LoadFile(string file, Type type)
        {
            switch (Path.GetExtension(file))
            {
                case ".prefab":
                    return Prefab.Parse(File.ReadAllLines(file));
                case ".txt":
                    return new TextAsset(File.ReadAllText(file));
                case ".json":
                    ScriptableObject so = ScriptableObject.CreateInstance(type ?? typeof(ScriptableObject));
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                    return so;
                case ".png":
                    // The image file is not read, so the sprite carries no texture or size; a
                    // Unity sprite imported from the file has both.
                    return new Sprite();
                case ".wav":
                    return new AudioClip(WavLength(File.ReadAllBytes(file)));
                case ".mat":
                    // The file's contents are ignored and a default material is returned; Unity
                    // loads the shader and properties saved in the .mat.
                    return new Material();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Seconds of a PCM WAV file, from its header's byte rate and data size.
        /// </summary>
        static float WavLength(byte[] b)
        {
            if (b.Length < 44)
            {
                return 0;
            }
            int byteRate = BitConverter.ToInt32(b, 28);
            for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
            {
                if (b[i] == 'd' && b[i + 1] == 'a' && b[i + 2] == 't' && b[i + 3] == 'a')
                {
                    return byteRate > 0 ? BitConverter.ToInt32(b, i + 4) / (float)byteRate : 0;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// The plain-text prefab: one object a line, two spaces of indent a level,
    /// `name [Component[(field=value,...)]]... [active=false] [tag=T] [layer=N] [pos=..] [rot=..] [scale=..]`.
    /// </summary>
    internal static class Prefab
    {
        internal class Node
        {
            public string m_Name;
            public List<KeyValuePair<Type, List<KeyValuePair<string, string>>>> m_Components = new List<KeyValuePair<Type, List<KeyValuePair<string, string>>>>();
            public List<KeyValuePair<string, string>> m_Settings = new List<KeyValuePair<string, string>>();
            public List<Node> m_Children = new List<Node>();
        }

        static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject Parse(string[] lines)
        {
            List<Node> stack = new List<Node>();
            Node root = null;
            foreach (string raw in lines)
            {
                if (raw.Trim().Length == 0)
                {
                    continue;
                }
                int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
                Node node = ParseLine(raw.Trim());
                if (depth == 0)
                {
                    root = node;
                }
                else
                {
                    stack[depth - 1].m_Children.Add(node);
                }
                if (stack.Count > depth)
                {
                    stack.RemoveRange(depth, stack.Count - depth);
                }
                stack.Add(node);
            }
            GameObject template = new GameObject(root.m_Name, true);
            template.m_Node = root;
            return template;
        }

        static Node ParseLine(string line)
        {
            List<string> tokens = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i <= line.Length; i++)
            {
                if (i == line.Length || (line[i] == ' ' && depth == 0))
                {
                    if (i > start)
                    {
                        tokens.Add(line.Substring(start, i - start));
                    }
                    start = i + 1;
                }
                else if (line[i] == '(')
                {
                    depth++;
                }
                else if (line[i] == ')')
                {
                    depth--;
                }
            }
            Node node = new Node { m_Name = tokens[0] };
            for (int k = 1; k < tokens.Count; k++)
            {
                string token = tokens[k];
                int paren = token.IndexOf('(');
                if (paren < 0 && token.Contains("="))
                {
                    int eq = token.IndexOf('=');
                    node.m_Settings.Add(new KeyValuePair<string, string>(token.Substring(0, eq), token.Substring(eq + 1)));
                    continue;
                }
                Type type = FindType(Head(token));
                if (type == null)
                {
                    throw new Exception("Prefab: no component type " + Head(token));
                }
                List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
                if (paren >= 0)
                {
                    foreach (string piece in token.Substring(paren + 1, token.Length - paren - 2).Split(','))
                    {
                        int eq = piece.IndexOf('=');
                        if (eq < 0 && fields.Count > 0)
                        {
                            KeyValuePair<string, string> last = fields[fields.Count - 1];
                            fields[fields.Count - 1] = new KeyValuePair<string, string>(last.Key, last.Value + "," + piece);
                        }
                        else if (eq >= 0)
                        {
                            fields.Add(new KeyValuePair<string, string>(piece.Substring(0, eq), piece.Substring(eq + 1)));
                        }
                    }
                }
                node.m_Components.Add(new KeyValuePair<Type, List<KeyValuePair<string, string>>>(type, fields));
            }
            return node;
        }

        static string Head(string token)
        {
            int paren = token.IndexOf('(');
            return paren < 0 ? token : token.Substring(0, paren);
        }

        static Type FindType(string name)
        {
            Type type;
            if (!s_Types.TryGetValue(name, out type))
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type t in SafeTypes(asm))
                    {
                        if (t.Name == name && typeof(Component).IsAssignableFrom(t))
                        {
                            type = t;
                        }
                    }
                }
                if (type != null)
                {
                    s_Types[name] = type;
                }
            }
            return type;
        }

        static Type[] SafeTypes(Assembly asm)
        {
            try
            {
                return asm.GetTypes();
            }
            catch (ReflectionTypeLoadException)
            {
                return new Type[0];
            }
        }

        /// <summary>
        /// Builds fresh objects from a template's text, then wakes them under the parent, as
        /// Instantiate does.
        /// </summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            // The copy is rebuilt from the template's parsed text, not from the source object, so
            // changes made at run time to the loaded prefab never reach its clones; Unity's
            // Instantiate copies the object's current state.
            List<KeyValuePair<Toggle, string>> groups = new List<KeyValuePair<Toggle, string>>();
            GameObject copy = Build(source.m_Node, groups);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Toggle, string> pair in groups)
            {
                Transform holder = FindChild(copy.transform, pair.Value);
                pair.Key.group = holder == null ? null : holder.GetComponent<ToggleGroup>();
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            Live(copy.transform);
            if (parent == null)
            {
                Engine.AddRoot(copy);
            }
            if (copy.activeInHierarchy)
            {
                Engine.Activated(copy);
            }
            return copy;
        }

        static void Live(Transform t)
        {
            t.gameObject.m_IsTemplate = false;
            foreach (Transform child in t.m_Children)
            {
                Live(child);
            }
        }

        static Transform FindChild(Transform t, string name)
        {
            if (t.name == name)
            {
                return t;
            }
            foreach (Transform child in t.m_Children)
            {
                Transform found = FindChild(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject Build(Node node, List<KeyValuePair<Toggle, string>> groups)
        {
            GameObject go = new GameObject(node.m_Name, true);
            foreach (KeyValuePair<string, string> s in node.m_Settings)
            {
                switch (s.Key)
                {
                    case "active": go.m_ActiveSelf = bool.Parse(s.Value); break;
                    case "tag": go.tag = s.Value; break;
                    case "layer": go.layer = int.Parse(s.Value); break;
                    case "pos": go.transform.localPosition = (Vector3)Convert(s.Value, typeof(Vector3)); break;
                    case "rot": go.transform.localEulerAngles = (Vector3)Convert(s.Value, typeof(Vector3)); break;
                    case "scale": go.transform.localScale = (Vector3)Convert(s.Value, typeof(Vector3)); break;
                }
            }
            foreach (KeyValuePair<Type, List<KeyValuePair<string, string>>> comp in node.m_Components)
            {
                if (comp.Key == typeof(RectTransform))
                {
                    go.UseRectTransform();
                }
                Component c = comp.Key == typeof(RectTransform) ? go.transform : go.AddComponentRaw(comp.Key);
                foreach (KeyValuePair<string, string> field in comp.Value)
                {
                    if (c is Toggle && field.Key == "group")
                    {
                        groups.Add(new KeyValuePair<Toggle, string>((Toggle)c, field.Value));
                    }
                    else
                    {
                        Set(c, field.Key, field.Value);
                    }
                }
            }
            foreach (Node child in node.m_Children)
            {
                Build(child, groups).transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void Set(Component c, string name, string value)
        {
            Type type = c.GetType();
            FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public);
            if (f != null)
            {
                f.SetValue(c, Convert(value, f.FieldType));
                return;
            }
            PropertyInfo p = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (p == null)
            {
                throw new Exception("Prefab: " + type.Name + " has no " + name);
            }
            p.SetValue(c, Convert(value, p.PropertyType));
        }

        static object Convert(string value, Type type)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                string[] p = value.Split(',');
                Vector3 v = new Vector3(float.Parse(p[0], inv), float.Parse(p[1], inv), p.Length > 2 ? float.Parse(p[2], inv) : 0);
                return type == typeof(Vector3) ? (object)v : (Vector2)v;
            }
            if (type == typeof(Color))
            {
                string[] p = value.Split(',');
                return new Color(float.Parse(p[0], inv), float.Parse(p[1], inv), float.Parse(p[2], inv), p.Length > 3 ? float.Parse(p[3], inv) : 1);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Resources.Load(value, type);
            }
            return System.Convert.ChangeType(value, type, inv);
        }
    }

    public class TextAsset : Object
    {
        string m_Text;

        public TextAsset(string text)
        {
            m_Text = text;
        }

        public string text { get { return m_Text; } }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type);
        }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = new Vector2(1, 1);
    }

    public class AudioClip : Object
    {
        float m_Length;

        internal AudioClip(float length)
        {
            m_Length = length;
        }

        public float length { get { return m_Length; } }
    }
}
