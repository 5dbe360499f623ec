// Part of the stand-in for Unity's engine: EngineHost, the player loop the host drives (not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameStep = 1f / 30f;

        internal static double time, realtime;
        internal static float deltaTime = FrameStep, timeScale = 1f;
        internal static int frameCount;
        internal static int building, suspend;

        static readonly List<GameObject> objects = new List<GameObject>();
        class PendingDestroy { public Object obj; public double due; }
        static readonly List<PendingDestroy> pendingDestroy = new List<PendingDestroy>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // ---- scenes ----
        internal class SceneInfo { public int handle; public string name; }
        class SceneLoad { public string name; public int buildIndex; public Action build; public LoadSceneMode mode; public AsyncOperation op; }
        static readonly Dictionary<string, SceneLoad> registered = new Dictionary<string, SceneLoad>();
        static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();
        internal static readonly List<SceneInfo> scenes = new List<SceneInfo>();
        internal const int DontDestroyHandle = -2;
        internal static int activeScene, buildScene;
        static int nextHandle;

        static EngineHost() { ResetScenes(); }

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            registered[name] = new SceneLoad { name = name, buildIndex = buildIndex, build = build };
        }

        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }
        public static void PressPointer(GameObject target) { Input.pendingPointer = target; Input.pointerPending = true; }

        public static IEnumerable<GameObject> AllLiveObjects()
        {
            return objects.Where(g => !g.destroyed && !g.IsAsset).ToArray();
        }

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parentT == null) DestroyNow(g);
            objects.Clear();
            pendingDestroy.Clear();
            pendingLoads.Clear();
            registered.Clear();
            Coroutines.Clear();
            ResetScenes();
            time = realtime = 0;
            timeScale = 1f;
            FrameStep = 1f / 30f;
            deltaTime = FrameStep;
            frameCount = 0;
            building = suspend = 0;
            Input.Clear();
            PlayerPrefs.cache = null;
            QuitRequested = false;
            cachedVersion = -1;
        }

        static void ResetScenes()
        {
            scenes.Clear();
            nextHandle = 0;
            scenes.Add(new SceneInfo { handle = DontDestroyHandle, name = "DontDestroyOnLoad" });
            var first = new SceneInfo { handle = ++nextHandle, name = "" };
            scenes.Add(first);
            activeScene = first.handle;
        }

        public static void Frame()
        {
            deltaTime = FrameStep * timeScale;
            Input.BeginFrame();
            var running = Behaviours();
            int v = hierarchyVersion;
            foreach (var mb in running) if (mb.awoken && mb.enabledNow && !mb.started && Live(mb))
            {
                mb.started = true;
                var r = Call(mb, "Start") as IEnumerator;
                if (r != null && Live(mb)) Coroutines.Start(mb, r, "Start");
            }
            foreach (var mb in running) if (mb.started && mb.enabledNow && StillLive(mb, v)) CallEachFrame(mb, ref mb.updateFn, "Update");
            Coroutines.Step();
            foreach (var mb in running) if (mb.started && mb.enabledNow && StillLive(mb, v)) CallEachFrame(mb, ref mb.lateUpdateFn, "LateUpdate");
            Coroutines.EndOfFrame();
            foreach (var p in pendingDestroy.ToArray())
                if (p.due <= time + 1e-6) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
            while (pendingLoads.Count > 0)
            {
                var l = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                DoLoad(l);
            }
            Input.EndFrame();
            frameCount++;
            time += deltaTime;
            realtime += FrameStep;
        }

        public static void Run(float seconds)
        {
            double done = 0;
            while (done < seconds - 1e-6)
            {
                Frame();
                done += deltaTime > 0 ? deltaTime : FrameStep;
            }
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && !mb.go.destroyed && mb.go.activeInHierarchy; }
        // Bumped whenever an object's activity, parent or existence changes; while it stands still the
        // frame's list of running behaviours needs no re-check.
        internal static int hierarchyVersion;
        static bool StillLive(MonoBehaviour mb, int version) { return version == hierarchyVersion ? !mb.destroyed : Live(mb); }
        // Behaviours on live, active, non-asset objects, in creation order (activity memoised per call).
        static List<MonoBehaviour> cached;
        static int cachedVersion = -1;
        static List<MonoBehaviour> Behaviours()
        {
            if (cachedVersion == hierarchyVersion) return cached;
            var list = new List<MonoBehaviour>();
            var memo = new Dictionary<GameObject, bool>(ReferenceComparer.Instance);
            foreach (var g in objects.ToArray())
                if (!g.destroyed && Running(g, memo))
                    foreach (var c in g.comps) { var mb = c as MonoBehaviour; if (mb != null) list.Add(mb); }
            cachedVersion = hierarchyVersion;
            return cached = list;
        }
        static bool Running(GameObject g, Dictionary<GameObject, bool> memo)
        {
            bool r;
            if (memo.TryGetValue(g, out r)) return r;
            var p = g.transform.parentT;
            r = g.active && (p == null ? !g.assetRoot : Running(p.go, memo));
            memo[g] = r;
            return r;
        }

        internal sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        // ---- registry and life cycle ----
        internal static void Register(GameObject g) { objects.Add(g); hierarchyVersion++; }
        internal static int SceneForNewObject() { return building > 0 ? buildScene : activeScene; }
        internal static int RootIndex(Transform t)
        {
            int h = t.go.sceneHandle, i = 0;
            foreach (var g in objects)
            {
                if (g == t.go) return i;
                if (!g.destroyed && g.transform.parentT == null && g.sceneHandle == h) i++;
            }
            return -1;
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            string key = args == 0 ? name : name + "/" + args;
            MethodInfo m;
            if (byName.TryGetValue(key, out m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return byName[key] = m;
        }

        internal static object Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        // Update and LateUpdate run every frame, so they are called through delegates bound once.
        static readonly Action none = () => { };
        static void CallEachFrame(MonoBehaviour mb, ref Action fn, string name)
        {
            if (fn == null)
            {
                var m = FindMethod(mb.GetType(), name, 0);
                fn = m == null ? none : m.ReturnType == typeof(void) ? (Action)Delegate.CreateDelegate(typeof(Action), mb, m) : () => Call(mb, name);
            }
            if (fn == none) return;
            try { fn(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static bool Held(GameObject g) { return building > 0 || suspend > 0 || g.IsAsset || g.destroyed; }

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (Held(mb.go)) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.enabledNow && Live(mb)) { mb.enabledNow = true; Call(mb, "OnEnable"); }
        }
        internal static void Enable(MonoBehaviour mb) { if (!mb.enabledNow) { mb.enabledNow = true; Call(mb, "OnEnable"); } }
        internal static void Disable(MonoBehaviour mb) { if (mb.enabledNow) { mb.enabledNow = false; Call(mb, "OnDisable"); } }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var d in Tree(c.go)) yield return d;
        }

        internal static void Activate(GameObject root)
        {
            if (Held(root)) return;
            foreach (var g in Tree(root).ToArray())
                foreach (var c in g.comps.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && g.activeInHierarchy) AwakeAndEnable(mb);
                }
        }

        internal static void Deactivate(GameObject root)
        {
            var tree = Tree(root).ToArray();
            foreach (var g in tree)
                foreach (var c in g.comps.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && mb.enabledNow && !g.activeInHierarchy) Disable(mb);
                }
            Coroutines.StopWhere(mb => !mb.go.activeInHierarchy && tree.Contains(mb.go));
        }

        static void AwakeHeld()
        {
            var list = Behaviours().Where(mb => !mb.awoken).ToList();
            // Every Awake in the loaded scene runs before any OnEnable here, while Unity calls
            // each script's OnEnable right after its own Awake. An OnEnable that depends on
            // another script's Awake can therefore see it done here but not in Unity.
            foreach (var mb in list)
                if (Live(mb) && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            foreach (var mb in list)
                if (Live(mb) && mb.enabled && !mb.enabledNow) { mb.enabledNow = true; Call(mb, "OnEnable"); }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) { pendingDestroy.Add(new PendingDestroy { obj = obj, due = time + t }); }

        internal static void KeepOnLoad(Object target)
        {
            var g = target as GameObject ?? (target is Component ? ((Component)target).go : null);
            // Here a child object's whole root is kept across loads. Unity honours this call only
            // for root objects or their components, and otherwise just logs a warning.
            if (g != null) g.Root.sceneHandle = DontDestroyHandle;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            hierarchyVersion++;
            var g = obj as GameObject;
            var comp = obj as Component;
            if (g != null)
            {
                var tree = Tree(g).ToArray();
                var mbs = tree.SelectMany(x => x.comps.OfType<MonoBehaviour>()).ToArray();
                foreach (var mb in mbs) Disable(mb);
                foreach (var mb in mbs) if (mb.awoken) { mb.awoken = false; Call(mb, "OnDestroy"); }
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                foreach (var x in tree)
                {
                    x.destroyed = true;
                    foreach (var c in x.comps) c.destroyed = true;
                    objects.Remove(x);
                }
                Coroutines.StopWhere(mb => mb.go.destroyed);
            }
            else if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                var mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                comp.destroyed = true;
                comp.go.comps.Remove(comp);
                if (mb != null) Coroutines.StopWhere(x => x == mb);
            }
            else obj.destroyed = true;
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            var srcGo = original as GameObject ?? (original is Component ? ((Component)original).go : null);
            if (srcGo == null) return original.ShallowCopy();
            var map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            suspend++;
            GameObject copy;
            try
            {
                copy = CopyTree(srcGo, map);
                copy.name = srcGo.name + "(Clone)";
                foreach (var pair in map.ToArray()) CopyFields(pair.Key, pair.Value, map);
                copy.transform.position = pos ?? srcGo.transform.position;
                copy.transform.rotation = rot ?? srcGo.transform.rotation;
            }
            finally { suspend--; }
            if (copy.activeInHierarchy) Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false);
            g.active = src.active;
            g.tag = src.tag;
            g.layer = src.layer;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.comps.Skip(1)) map[c] = g.AddRaw(c.GetType());
            foreach (var ch in src.transform.children)
            {
                var cg = CopyTree(ch.go, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is GameObject) return;
            var st = src as Transform;
            if (st != null)
            {
                var dt = (Transform)dst;
                dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            }
            var sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).enabledValue = sb.enabledValue;
            // Every instance field of the script types is copied, private and non-serialized ones
            // included. Unity's Instantiate copies serialized fields only and leaves the rest at
            // their initializer values.
            for (var t = src.GetType(); !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            var o = v as Object;
            if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            var arr = v as Array;
            if (arr != null && arr.Rank == 1)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v) list.Add(Remap(x, map));
                return list;
            }
            var ev = v as UnityEventBase;
            if (ev != null) return ev.CloneWith(x => Remap(x, map));
            // Values that are not engine objects, one-dimensional arrays, List<T> or events are
            // shared with the source, so a nested serializable class becomes the same instance in
            // both. Unity's Instantiate gives the copy its own instance.
            return v;
        }

        // ---- scene loading ----
        internal static AsyncOperation QueueLoad(string name, int buildIndex, LoadSceneMode mode)
        {
            var reg = name != null ? (registered.ContainsKey(name) ? registered[name] : null)
                                   : registered.Values.FirstOrDefault(r => r.buildIndex == buildIndex);
            if (reg == null)
            {
                Debug.LogError(name != null ? "Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded."
                                            : "Cannot load scene: Invalid scene name (empty string) and invalid build index " + buildIndex);
                return null;
            }
            var l = new SceneLoad { name = reg.name, buildIndex = reg.buildIndex, build = reg.build, mode = mode, op = new AsyncOperation() };
            pendingLoads.Add(l);
            return l.op;
        }

        static void DoLoad(SceneLoad l)
        {
            if (l.mode == LoadSceneMode.Single)
            {
                foreach (var g in objects.ToArray())
                    if (!g.destroyed && g.transform.parentT == null && g.sceneHandle != DontDestroyHandle && !g.IsAsset) DestroyNow(g);
                scenes.RemoveAll(s => s.handle != DontDestroyHandle);
            }
            var info = new SceneInfo { handle = ++nextHandle, name = l.name };
            scenes.Add(info);
            if (l.mode == LoadSceneMode.Single) activeScene = info.handle;
            building++;
            buildScene = info.handle;
            try { l.build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building--; }
            AwakeHeld();
            l.op.done = true;
        }

        internal static bool Unload(SceneInfo s)
        {
            if (s == null || s.handle == DontDestroyHandle) return false;
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && g.sceneHandle == s.handle) DestroyNow(g);
            scenes.Remove(s);
            if (activeScene == s.handle)
            {
                var next = scenes.FirstOrDefault(x => x.handle != DontDestroyHandle);
                activeScene = next != null ? next.handle : 0;
            }
            return true;
        }

        // Set by Application.Quit (after OnApplicationQuit went out): the host should end the program.
        public static bool QuitRequested;
        internal static void SendQuit()
        {
            foreach (var mb in Behaviours()) Call(mb, "OnApplicationQuit");
            QuitRequested = true;
        }
    }
}
