// Part of the stand-in for Unity's engine: UnityEngine.GameObject (components, activity, tags, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true;
        internal bool assetRoot;
        internal int sceneHandle;
        string tagValue = "Untagged";

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            objName = name;
            assetRoot = asset;
            sceneHandle = asset ? -1 : EngineHost.SceneForNewObject();
            // Every object gets a RectTransform here, where Unity gives a GameObject created this
            // way a plain Transform.
            var tr = new RectTransform();
            tr.go = this;
            comps.Add(tr);
            EngineHost.Register(this);
        }

        public Transform transform { get { return (Transform)comps[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, and so are tags passed to the
        /// FindGameObjectsWithTag calls below. Unity throws when the tag is not defined in its tag
        /// list.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = value; } }
        /// <summary>
        /// Any number is kept as the layer here, while Unity accepts only 0 to 31 and logs an error
        /// for anything else.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { var p = transform.parentT; return active && (p == null || p.go.activeInHierarchy); }
        }
        internal GameObject Root { get { return transform.root.go; } }
        internal bool IsAsset { get { return Root.assetRoot; } }

        public bool CompareTag(string tag) { return tagValue == tag; }

        public void SetActive(bool value)
        {
            if (active == value) return;
            EngineHost.hierarchyVersion++;
            if (value)
            {
                active = true;
                if (activeInHierarchy) EngineHost.Activate(this);
            }
            else
            {
                bool was = activeInHierarchy;
                active = false;
                if (was) EngineHost.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = AddRaw(type);
            if (c is MonoBehaviour && activeInHierarchy) EngineHost.AwakeAndEnable((MonoBehaviour)c);
            return c;
        }
        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            EngineHost.hierarchyVersion++;
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T) return (T)(object)c; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
        // The object itself is searched even when inactive (as Unity documents it); its children only when active.
        public T GetComponentInChildren<T>() { return activeInHierarchy ? GetComponentsInChildren<T>().FirstOrDefault() : GetComponent<T>(); }
        // Depth first, this object included, skipping inactive objects (as Unity's default).
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            if (activeInHierarchy) Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list)
        {
            if (!g.active) return;
            list.AddRange(g.comps.OfType<T>());
            foreach (var ch in g.transform.children.ToArray()) Collect(ch.go, list);
        }

        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            bool anchored = name.StartsWith("/");
            if (anchored) parts = parts.Skip(1).ToArray();
            foreach (var g in EngineHost.AllLiveObjects())
            {
                if (!g.activeInHierarchy || g.objName != parts[parts.Length - 1]) continue;
                var t = g.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parentT;
                    ok = t != null && t.go.objName == parts[i];
                }
                if (ok && anchored && t.parentT != null) ok = false;
                if (ok) return g;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.AllLiveObjects().Where(g => g.activeInHierarchy && g.tagValue == tag).ToArray();
        }
    }
}
