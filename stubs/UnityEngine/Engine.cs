// Engine stand-in: the frame loop, messages, coroutines, cloning and scene loads that the host
// (example/) drives. Not part of the engine's API; the host's handle on the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static bool building;
        internal static Scene activeScene;
        static double fixedTime;

        static long frameCount;

        // The build list: scene names in build order, each with the builder that makes its objects.
        public static void AddScene(string name, Action build) { buildList.Add((name, build)); }

        internal static int SceneIndex(string name) { return buildList.FindIndex(s => s.name == name); }

        // Forgets every object, scene and pending thing; tests start each case from here.
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); toDestroy.Clear(); coroutines.Clear(); invokes.Clear(); buildList.Clear(); loads.Clear();
            building = false; activeScene = default(Scene); fixedTime = 0; frameCount = 0;
            Time.now = Time.realNow = 0; Time.timeScale = 1f; Time.deltaTime = 0.02f;
            Input.Clear();
            Physics2D.Reset();
            Screen.Reset();
        }

        // A prefab: an asset that gets no messages, is not found and outlives scene loads.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.asset = true;
            return go;
        }

        internal static void MarkAsset(GameObject go)
        {
            go.asset = true;
            foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        // Live scene objects, in the order they were made.
        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(go => !go.destroyed && !go.asset).ToList();
        }

        public static IEnumerable<GameObject> SceneObjects() { return Live(); }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in Live())
            {
                if (go.transform.parent == null && !go.persistent) DestroyNow(go);
            }
            activeScene = new Scene(name, SceneIndex(name));
            var before = new HashSet<GameObject>(objects);
            building = true;
            try { buildList.FirstOrDefault(s => s.name == name).build?.Invoke(); }
            finally { building = false; }
            // The builder's objects wake only now, so each Awake sees the whole scene.
            foreach (GameObject go in objects.ToList())
            {
                if (!before.Contains(go) && go.transform.parent == null) Wake(go);
            }
        }

        // One frame of 0.02 s.
        public static void Step()
        {
            frameCount++;
            // Every frame lasts 0.02 s of game time times the time scale, unlike Unity, where
            // frame length follows the machine.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.now += Time.deltaTime;
            // Real time also grows by a fixed 0.02 s per frame here, unlike Unity, whose realtime
            // clock follows the wall clock, so WaitForSecondsRealtime waits whole frames.
            Time.realNow += 0.02;

            foreach (MonoBehaviour mb in Behaviours()) EnsureStarted(mb);

            fixedTime += 0.02 * Time.timeScale;
            while (fixedTime >= 0.02 - 1e-9)
            {
                fixedTime -= 0.02;
                foreach (MonoBehaviour mb in Behaviours()) Update(mb, "FixedUpdate");
                Physics2D.Step();
            }
            foreach (MonoBehaviour mb in Behaviours()) Update(mb, "Update");

            RunCoroutines();
            RunInvokes();

            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            foreach (AsyncOperation op in loads.ToList())
            {
                if (!op.allowSceneActivation) continue;
                loads.Remove(op);
                LoadScene(op.sceneName);
                op.progress = 1f;
            }
            Screen.EndFrame();
            Input.EndFrame();
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
            }
            return list;
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy; }

        static void EnsureStarted(MonoBehaviour mb)
        {
            if (!Runs(mb) || mb.started) return;
            mb.started = true;
            Send(mb, "Start");
        }

        static void Update(MonoBehaviour mb, string message)
        {
            EnsureStarted(mb);
            if (Runs(mb)) Send(mb, message);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            }
            methods[(type, name)] = m;
            return m;
        }

        // Sends a message by name; an exception is logged and the frame goes on.
        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void WakeBehaviour(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy) Send(mb, "OnEnable");
        }

        // Awake (first time) or OnEnable for what has just become active.
        internal static void Wake(GameObject go)
        {
            if (go.destroyed || go.asset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                if (go.destroyed) return;
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!mb.awoken) WakeBehaviour(mb);
                else if (mb.enabled) Send(mb, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed)
                {
                    StopCoroutines(mb);
                    Send(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.selfActive) Sleep(child.gameObject);
            }
        }

        internal static void QueueDestroy(Object o) { if (!(o is null)) toDestroy.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy && !go.asset) Sleep(go);
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                go.transform.parent = null;
                // No OnDestroy message is sent here, unlike Unity, which calls OnDestroy on each
                // awoken behaviour of a destroyed object; only OnDisable reaches them.
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.go.activeInHierarchy) Send(mb, "OnDisable");
                // A destroyed component likewise gets no OnDestroy here, unlike in Unity.
                c.destroyed = true;
                c.go.components.Remove(c);
            }
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (Object o in map.Values) if (o is Component c && !(c is Transform)) Remap(c, map);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            Wake(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.selfActive = source.selfActive;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)c.ShallowCopy();
                cc.go = copy;
                if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
                cc.OnCloned();
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, true);
            }
            return copy;
        }

        // A field that pointed into the original's hierarchy points to the clone's part.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (value is Object[] array && array.Any(x => !(x is null) && map.ContainsKey(x)))
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (!(copy[i] is null) && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name = null)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner) && (name == null || co.name == name)) co.done = true;
            coroutines.RemoveAll(co => co.done);
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                co.done = true;
                return;
            }
            co.waitFor = co.routine.Current;
            co.yieldedFrame = frameCount;
            if (co.waitFor is WaitForSeconds ws) co.resumeAt = Time.now + ws.seconds;
            else if (co.waitFor is WaitForSecondsRealtime wr) co.resumeAt = Time.realNow + wr.seconds;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case Coroutine inner: return inner.done;
                case WaitForSeconds _: return co.yieldedFrame < frameCount && Time.now >= co.resumeAt - 1e-6;
                case WaitForSecondsRealtime _: return co.yieldedFrame < frameCount && Time.realNow >= co.resumeAt - 1e-6;
                default: return co.yieldedFrame < frameCount;
            }
        }

        static void RunCoroutines()
        {
            bool moved = true;
            for (int pass = 0; moved && pass < 10; pass++)
            {
                moved = false;
                foreach (Coroutine co in coroutines.ToList())
                {
                    if (co.done) continue;
                    if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                    // Later passes only finish waits on coroutines that ended in this frame.
                    if (pass > 0 && !(co.waitFor is Coroutine)) continue;
                    if (!Ready(co)) continue;
                    Advance(co);
                    moved = true;
                }
                coroutines.RemoveAll(co => co.done);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add((owner, method, Time.now + time));
        }

        static void RunInvokes()
        {
            foreach (var call in invokes.ToList())
            {
                if (call.owner.destroyed) { invokes.Remove(call); continue; }
                if (Time.now < call.due - 1e-6) continue;
                invokes.Remove(call);
                Send(call.owner, call.method);
            }
        }
    }
}
