// Stand-in for UnityEngine (engine object model): Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
// Destroyed objects compare equal to null; Instantiate deep-clones a GameObject tree (serialized fields copied, references
// inside the tree remapped to the clone) and runs Awake/OnEnable at once; AddComponent runs Awake at once on a live object.
// Prefab assets loaded by Resources are inactive templates outside the scene: their scripts never run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal volatile bool destroyed;
        string m_Name;

        public virtual string name { get => m_Name; set => m_Name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Cloner.Clone(original, parent, instantiateInWorldSpace);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj != null) PlayerLoop.QueueDestroy(obj, t);
        }

        /// <summary>
        /// DontDestroyOnLoad does nothing in this stub. In Unity it moves the object into a scene
        /// that stays loaded when other scenes load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// No Awake or OnEnable is sent to the new ScriptableObject in this stub. Unity calls both
        /// when CreateInstance makes the object.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        internal override void DestroyNow()
        {
            // Destroying a Transform returns here without a message. Unity logs an error instead,
            // since a GameObject's Transform cannot be destroyed.
            if (destroyed || this is Transform) return;
            if (this is Behaviour b) b.Teardown();
            destroyed = true;
            if (go != null) lock (go.components) go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal bool awoken, enabledState, started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                m_Enabled = value;
                if (go != null && go.live) Activate();
            }
        }

        // Brings the callbacks in line with the object's state: Awake once, OnEnable/OnDisable on changes.
        internal void Activate()
        {
            if (destroyed) return;
            bool on = go.live;
            if (on && !awoken)
            {
                awoken = true;
                if (this is MonoBehaviour mb)
                {
                    PlayerLoop.Register(mb);
                    PlayerLoop.Send(mb, "Awake");
                }
            }
            bool want = on && m_Enabled && !destroyed;
            if (want == enabledState) return;
            enabledState = want;
            if (this is MonoBehaviour m) PlayerLoop.Send(m, want ? "OnEnable" : "OnDisable");
        }

        internal void Teardown()
        {
            if (enabledState)
            {
                enabledState = false;
                if (this is MonoBehaviour m) PlayerLoop.Send(m, "OnDisable");
            }
            if (awoken && this is MonoBehaviour mb)
            {
                PlayerLoop.Send(mb, "OnDestroy");
                PlayerLoop.Unregister(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, live;
        bool m_Active = true;

        /// <summary>
        /// The tag field accepts any string in this stub. In Unity, assigning a tag that is not
        /// defined in the project throws.
        /// </summary>
        public string tag = "Untagged";

        // A RectTransform among the types replaces the Transform, as in Unity.
        public GameObject(string name, params Type[] components) : this(name, false, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            PlayerLoop.AddRoot(this);
            Refresh();
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool asset, bool rect)
        {
            this.name = name;
            isAsset = asset;
            var tf = rect ? new RectTransform() : new Transform();
            tf.go = this;
            transform = tf;
            components.Add(tf);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && !destroyed && (transform.parent == null || transform.parent.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            Refresh();
        }

        // Recomputes whether scripts on this object run; fires Awake/OnEnable/OnDisable down the tree on a change.
        internal void Refresh()
        {
            bool now = !destroyed && !isAsset && m_Active && (transform.parent == null || transform.parent.go.live);
            if (now == live) return;
            live = now;
            foreach (var c in Comps())
                if (c is Behaviour b) b.Activate();
            foreach (var child in transform.Kids()) child.go.Refresh();
        }

        internal Component[] Comps()
        {
            lock (components) return components.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = Attach(type);
            if (c is Behaviour b && live) b.Activate();
            return c;
        }

        /// <summary>
        /// RequireComponent and similar class attributes are never read here, so no other
        /// components are added. Unity adds the required components first.
        /// </summary>
        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            lock (components) components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in Comps())
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in Comps())
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (var c in g.Comps())
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (var child in g.transform.Kids()) Collect(child.go, list, includeInactive);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.Kids()) child.go.DestroyNow();
            foreach (var c in Comps())
            {
                if (c is Behaviour b) b.Teardown();
                c.destroyed = true;
            }
            destroyed = true;
            live = false;
            transform.parent?.Unlink(transform);
            PlayerLoop.RemoveRoot(this);
        }
    }

    // Instantiate: copies a GameObject tree (or a ScriptableObject) the way Unity serializes it.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Copy(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = CloneTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) Copy(c, (Component)pair.Value, map);
            root.name = src.name + "(Clone)";
            var tf = root.transform;
            if (parent != null)
            {
                Vector3 wp = src.transform.position;
                Quaternion wr = src.transform.rotation;
                tf.AttachTo(parent);
                if (worldStays)
                {
                    tf.position = wp;
                    tf.rotation = wr;
                }
            }
            else if (src.transform.parent != null)
            {
                tf.localPosition = src.transform.position;
                tf.localRotation = src.transform.rotation;
            }
            foreach (var o in map.Values)
                if (o is GameObject g) g.isAsset = false;
            if (parent == null) PlayerLoop.AddRoot(root);
            root.Refresh();
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, true, src.transform is RectTransform);
            map[src] = g;
            map[src.transform] = g.transform;
            g.tag = src.tag;
            if (!src.activeSelf) g.SetActive(false);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.Comps())
            {
                if (c is Transform || c.destroyed) continue;
                var nc = g.Attach(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                map[c] = nc;
            }
            foreach (var child in src.transform.Kids())
                CloneTree(child.go, map).transform.AttachTo(g.transform);
            return g;
        }

        internal static void Copy(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Serialization.FieldsOf(src.GetType()))
                f.SetValue(dst, Value(f.GetValue(src), map));
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var m) ? m : o;
                case string _:
                    return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Value(a.GetValue(i), map), i);
                    return arr;
                case IList list:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) nl.Add(Value(e, map));
                    return nl;
            }
            if (v.GetType().IsValueType) return v;
            var copy = Activator.CreateInstance(v.GetType(), true);
            Copy(v, copy, map);
            return copy;
        }
    }
}
