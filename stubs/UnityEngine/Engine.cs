// The Unity engine stand-in's player loop: host/ and tests tick it. It sends the MonoBehaviour
// messages in Unity's order, runs coroutines and Invoke, advances Time, destroys objects and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        static float s_fixedAccumulator;

        /// <summary>Exceptions thrown by game code during messages, coroutines and invokes (Unity logs and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        internal static Action PendingSceneLoad;

        class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Due; public float Repeat; }

        internal static void Register(GameObject go) { s_objects.Add(go); }
        internal static void Unregister(GameObject go) { s_objects.Remove(go); }
        internal static IEnumerable<GameObject> AllGameObjects() { return s_objects.Where(g => !g.m_destroyed).ToArray(); }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Tick(float dt = 1f / 60f)
        {
            PendingSceneLoad?.Invoke();
            Time.Advance(dt);
            s_fixedAccumulator += Time.deltaTime;
            int fixedSteps = 0;
            // At most five fixed steps run per tick, and any surplus time stays in the accumulator
            // for later ticks; Unity bounds this catch-up with Time.maximumDeltaTime instead of a
            // step count.
            while (s_fixedAccumulator >= Time.fixedDeltaTime && fixedSteps < 5) { s_fixedAccumulator -= Time.fixedDeltaTime; fixedSteps++; ForEachBehaviour("FixedUpdate"); }
            // Start runs only after this tick's fixed steps, and ForEachBehaviour skips unstarted
            // behaviours, so a new behaviour first gets FixedUpdate one tick later; Unity calls
            // Start before the first FixedUpdate.
            foreach (var mb in Behaviours().ToArray()) if (!mb.m_started && Alive(mb)) { mb.m_started = true; Call(mb, "Start"); }
            ForEachBehaviour("Update");
            StepCoroutines(Wait.Frame);
            RunInvokes();
            ForEachBehaviour("LateUpdate");
            StepCoroutines(Wait.EndOfFrame);
            RunDestroys();
        }

        public static void RunFrames(int count, float dt = 1f / 60f) { for (int i = 0; i < count && !QuitRequested; i++) Tick(dt); }
        /// <summary>Ticks frames until the condition holds or the frame limit runs out; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 6000, float dt = 1f / 60f, int sleepMs = 0)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) { Tick(dt); if (sleepMs > 0) System.Threading.Thread.Sleep(sleepMs); }
            return condition();
        }

        /// <summary>Destroys every object and clears the loop, Time and input; for tests.</summary>
        public static void Reset()
        {
            foreach (var go in s_objects.ToArray()) if (!go.m_destroyed && go.transform.parent == null) DestroyNow(go);
            s_objects.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroy.Clear(); Exceptions.Clear();
            PendingSceneLoad = null; QuitRequested = false; s_fixedAccumulator = 0f;
            Time.ResetClock(); Input.Reset();
        }

        static bool Alive(MonoBehaviour mb) { return !mb.m_destroyed && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy; }
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed && go.activeInHierarchy)
                    foreach (var c in go.m_components.ToArray())
                        if (c is MonoBehaviour mb && mb.enabled && !mb.m_destroyed) yield return mb;
        }
        static void ForEachBehaviour(string message)
        {
            foreach (var mb in Behaviours().ToArray()) if (mb.m_started && Alive(mb)) Call(mb, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + "|" + name + "|" + args;
            if (s_methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            if (m == null && args == 1) m = FindMethod(type, name, 0);
            s_methods[key] = m;
            return m;
        }

        internal static bool Call(MonoBehaviour mb, string message)
        {
            var m = FindMethod(mb.GetType(), message, 0);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(mb, null);
                if (r is IEnumerator e && (message == "Start" || message == "OnEnable" || message == "Awake")) StartCoroutine(mb, e, message);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
            return true;
        }
        internal static bool InvokeMessage(MonoBehaviour mb, string name, object value)
        {
            var m = FindMethod(mb.GetType(), name, 1);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
                if (r is IEnumerator e) StartCoroutine(mb, e, name);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
            return true;
        }
        internal static void LogException(Exception ex) { Exceptions.Add(ex); Debug.LogException(ex); }

        #region activation
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Awaken(mb);
        }
        static void Awaken(MonoBehaviour mb)
        {
            if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }
        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            foreach (var g in go.SelfAndDescendants(true).ToArray())
            {
                if (g != go && !g.m_activeSelf) continue;
                if (g != go && !IsUnder(g, go)) continue;
                foreach (var c in g.m_components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                    if (active) Awaken(mb);
                    else if (mb.enabled && mb.m_awoken) Call(mb, "OnDisable");
                }
                if (!active) StopCoroutines(null, co => co.Owner.gameObject == g);
            }
        }
        static bool IsUnder(GameObject g, GameObject top)
        {
            for (var t = g.transform.parent; t != null; t = t.parent) { if (t.gameObject == top) return true; if (!t.gameObject.m_activeSelf) return false; }
            return false;
        }
        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (value) Awaken(mb); else if (mb.m_awoken) Call(mb, "OnDisable");
        }
        internal static void AwakenTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_components.ToArray()) if (c is MonoBehaviour mb && !mb.m_destroyed) Awaken(mb);
            foreach (var child in go.transform.m_children.ToArray()) AwakenTree(child.gameObject);
        }
        #endregion

        #region destroy
        internal static void ScheduleDestroy(Object obj, float t) { s_destroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        static void RunDestroys()
        {
            var due = s_destroy.Where(p => p.Value <= Time.time).ToList();
            foreach (var p in due) { s_destroy.Remove(p); if (p.Key) DestroyNow(p.Key); }
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.m_components.ToArray()) DestroyComponent(c, active);
                go.transform.m_parent?.m_children.Remove(go.transform);
                go.m_destroyed = true;
                s_objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, c.gameObject != null && c.gameObject.activeInHierarchy);
                c.gameObject?.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }
        static void DestroyComponent(Component c, bool active)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (active && mb.enabled && mb.m_awoken) Call(mb, "OnDisable");
                if (mb.m_awoken) Call(mb, "OnDestroy");
                StopCoroutines(mb, co => true);
                CancelInvoke(mb, null);
            }
            c.m_destroyed = true;
        }
        #endregion

        #region instantiate
        internal static Object Clone(Object original)
        {
            if (ReferenceEquals(original, null) || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return original.ShallowCopy();
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            Transform t = clone.transform, src = srcGo.transform;
            t.localPosition = src.position; t.localRotation = src.rotation;
            foreach (var copy in map.Values.OfType<Component>().ToArray()) Remap(copy, map);
            AwakenTree(clone);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer };
            dst.m_activeSelf = src.m_activeSelf;
            map[src] = dst;
            foreach (var c in src.m_components)
            {
                if (c.m_destroyed) continue;
                var copy = (Component)c.ShallowCopy();
                if (copy is MonoBehaviour mb) { mb.m_awoken = false; mb.m_started = false; }
                dst.Attach(copy);
                map[c] = copy;
            }
            Register(dst);
            foreach (var child in src.transform.m_children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.m_parent = dst.transform;
                dst.transform.m_children.Add(cc.transform);
            }
            return dst;
        }
        static void Remap(Component copy, Dictionary<Object, Object> map)
        {
            // Every instance field declared outside this engine assembly is visited, public or
            // private, whatever its serialization attributes; Unity's Instantiate copies only
            // serialized fields.
            for (var type = copy.GetType(); type != null && type.Assembly != typeof(Engine).Assembly; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(copy);
                    if (v is Delegate) f.SetValue(copy, null); // Unity serializes no delegate: a copy's listeners are its own.
                    else if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(copy, n); }
                    else if (v is Array arr && !f.IsInitOnly)
                    {
                        var na = (Array)arr.Clone();
                        for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) na.SetValue(ne, i);
                        f.SetValue(copy, na);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>) && !f.IsInitOnly)
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in list) nl.Add(e is Object eo && map.TryGetValue(eo, out var ne) ? ne : e);
                        f.SetValue(copy, nl);
                    }
                }
            }
        }
        #endregion

        #region coroutines and invoke
        internal enum Wait { Frame, EndOfFrame, Seconds, Routine, Condition }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            var co = new Coroutine { Owner = owner, Root = routine, MethodName = methodName };
            co.Stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in s_coroutines.ToArray())
                if ((owner == null || ReferenceEquals(co.Owner, owner)) && match(co)) { co.Done = true; s_coroutines.Remove(co); }
        }
        static void StepCoroutines(Wait phase)
        {
            foreach (var co in s_coroutines.ToArray())
            {
                if (co.Done) { s_coroutines.Remove(co); continue; }
                if (co.Owner.m_destroyed || !co.Owner.gameObject.activeInHierarchy) { co.Done = true; s_coroutines.Remove(co); continue; }
                if (co.Ready(phase)) Advance(co);
            }
        }
        static void Advance(Coroutine co)
        {
            try
            {
                while (!co.Done)
                {
                    var top = co.Stack.Peek();
                    if (!top.MoveNext())
                    {
                        co.Stack.Pop();
                        if (co.Stack.Count == 0) { co.Done = true; s_coroutines.Remove(co); return; }
                        continue;
                    }
                    object cur = top.Current;
                    if (cur is IEnumerator nested && !(cur is CustomYieldInstruction)) { co.Stack.Push(nested); continue; }
                    co.SetWait(cur);
                    return;
                }
            }
            catch (Exception ex) { co.Done = true; s_coroutines.Remove(co); LogException(ex); }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) { s_invokes.Add(new InvokeEntry { Owner = mb, Method = method, Due = Time.time + time, Repeat = repeat }); }
        internal static void CancelInvoke(MonoBehaviour mb, string method) { s_invokes.RemoveAll(i => ReferenceEquals(i.Owner, mb) && (method == null || i.Method == method)); }
        static void RunInvokes()
        {
            foreach (var inv in s_invokes.OrderBy(i => i.Due).ToArray())
            {
                if (inv.Due > Time.time || !s_invokes.Contains(inv)) continue;
                if (inv.Owner.m_destroyed) { s_invokes.Remove(inv); continue; }
                if (inv.Repeat > 0f) inv.Due += inv.Repeat; else s_invokes.Remove(inv);
                if (inv.Owner.gameObject.activeInHierarchy) Call(inv.Owner, inv.Method);
            }
        }
        #endregion

        internal static void Quit()
        {
            foreach (var mb in Behaviours().ToArray()) Call(mb, "OnApplicationQuit");
            QuitRequested = true;
        }
        internal static void LoadScene(Action load) { PendingSceneLoad = () => { PendingSceneLoad = null; load(); }; }
        internal static void DestroySceneObjects()
        {
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroy) DestroyNow(go);
        }
    }
}
