// Stand-in for UnityEngine (asset loading): Resources.Load reads the Resources folder beside the program:
// TextAsset from p.bytes/p.txt/p.json, a ScriptableObject or a prefab from p.json (see the asset contract), and a blank
// placeholder for art. Loaded assets are cached, so the same path gives the same object. Prefabs are inactive templates.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes = new byte[0];

        public byte[] bytes => m_Bytes;

        internal static TextAsset FromBytes(string name, byte[] b) => new TextAsset { name = name, m_Bytes = b };
    }

    public sealed class Resources
    {
        static readonly object sync = new object();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly ConcurrentDictionary<string, Type> types = new ConcurrentDictionary<string, Type>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>
        /// With no type, only p.json is read, so a text file or art at the path gives null. Unity
        /// returns whatever asset sits at the path.
        /// </summary>
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            lock (sync)
            {
                if (type == typeof(TextAsset)) return Cached("text:" + path, () => LoadText(path));
                // Art types always get a placeholder named after the path, even when no file
                // exists there. Unity returns null for a path with no asset.
                if (IsArt(type)) return Cached(type.FullName + ":" + path, () => Placeholder(type, path));
                var asset = Cached("json:" + path, () => LoadJson(path));
                if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
                return type.IsInstanceOfType(asset) ? asset : null;
            }
        }

        internal static void Reset()
        {
            lock (sync) cache.Clear();
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (!cache.TryGetValue(key, out var o))
            {
                o = make();
                if (o != null) cache[key] = o;
            }
            return o;
        }

        static bool IsArt(Type t) => typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t != typeof(GameObject) && t != typeof(TextAsset)
                                     && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);

        static Object Placeholder(Type t, string path)
        {
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = path;
            return o;
        }

        static TextAsset LoadText(string path)
        {
            foreach (var ext in new[] { ".bytes", ".txt", ".json" })
            {
                var f = Path.Combine(Root, path + ext);
                if (File.Exists(f)) return TextAsset.FromBytes(Path.GetFileName(path), File.ReadAllBytes(f));
            }
            return null;
        }

        static Object LoadJson(string path)
        {
            var f = Path.Combine(Root, path + ".json");
            if (!File.Exists(f)) return null;
            using var doc = JsonDocument.Parse(File.ReadAllText(f));
            var rootEl = doc.RootElement;
            if (rootEl.TryGetProperty("type", out var typeName))
            {
                var so = ScriptableObject.CreateInstance(FindType(typeName.GetString()));
                so.name = Path.GetFileName(path);
                cache["json:" + path] = so;
                if (rootEl.TryGetProperty("fields", out var fields)) Serialization.Fill(so, fields, (s, t) => Resolve(s, t, null));
                return so;
            }
            var fills = new List<(Component, JsonElement)>();
            var root = Build(rootEl, null, fills);
            cache["json:" + path] = root;
            foreach (var (c, fields) in fills) Serialization.Fill(c, fields, (s, t) => Resolve(s, t, root));
            return root;
        }

        static GameObject Build(JsonElement n, Transform parent, List<(Component, JsonElement)> fills)
        {
            var comps = n.TryGetProperty("components", out var cs) ? cs : default;
            bool rect = false;
            if (comps.ValueKind == JsonValueKind.Array)
                foreach (var c in comps.EnumerateArray())
                    rect |= FindType(c.GetProperty("type").GetString()) == typeof(RectTransform);
            var g = new GameObject(n.TryGetProperty("name", out var nm) ? nm.GetString() : "GameObject", true, rect);
            if (n.TryGetProperty("active", out var act) && !act.GetBoolean()) g.SetActive(false);
            if (n.TryGetProperty("tag", out var tag)) g.tag = tag.GetString();
            var tf = g.transform;
            if (n.TryGetProperty("position", out var p)) tf.localPosition = (Vector3)Serialization.Read(p, typeof(Vector3), null, null);
            if (n.TryGetProperty("rotation", out var r)) tf.localRotation = Quaternion.Euler((Vector3)Serialization.Read(r, typeof(Vector3), null, null));
            if (n.TryGetProperty("scale", out var s)) tf.localScale = (Vector3)Serialization.Read(s, typeof(Vector3), null, null);
            if (parent != null) tf.AttachTo(parent);
            if (comps.ValueKind == JsonValueKind.Array)
                foreach (var c in comps.EnumerateArray())
                {
                    var t = FindType(c.GetProperty("type").GetString());
                    var comp = typeof(Transform).IsAssignableFrom(t) ? tf : g.Attach(t);
                    if (c.TryGetProperty("fields", out var fields)) fills.Add((comp, fields));
                }
            if (n.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray()) Build(child, tf, fills);
            return g;
        }

        // A reference in an asset: "./a/b" = a path of child names inside this prefab, else a Resources path; art = placeholder.
        static object Resolve(string s, Type t, GameObject root)
        {
            Object target;
            if (root != null && s.StartsWith("./"))
            {
                var rest = s.Substring(2).Trim('/');
                target = rest.Length == 0 ? root : root.transform.Find(rest)?.gameObject;
            }
            else target = Load(s, IsArt(t) || t == typeof(TextAsset) ? t : typeof(Object));
            if (target is GameObject g && t != typeof(GameObject) && t != typeof(Object)) return g.GetComponent(t);
            return target;
        }

        internal static Type FindType(string name) => types.GetOrAdd(name, n =>
        {
            Type hit = null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(n) ?? asm.GetType("UnityEngine." + n);
                if (t != null) return t;
                if (hit == null)
                    try
                    {
                        foreach (var x in asm.GetTypes())
                            if (x.Name == n)
                            {
                                hit = x;
                                break;
                            }
                    }
                    catch (System.Reflection.ReflectionTypeLoadException)
                    {
                    }
            }
            return hit ?? throw new TypeLoadException("Resources: no type " + n);
        });
    }
}
