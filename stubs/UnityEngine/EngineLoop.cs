// The frame loop of the Unity stand-in (not Unity's API: the host and tests call it). It keeps
// every object, sends the messages Unity sends, runs coroutines, destroys and scene loads.
// Reset also clears what the rest of the engine keeps: PlayerPrefs.ResetCache(), Gizmos.Drawn,
// EventSystem.current.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>(); // creation order, assets too
        static readonly List<Object> s_PendingDestroys = new List<Object>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static bool s_Building;
        static float s_FixedTime;

        // Forgets every object (now seen as destroyed), asset, scene, coroutine and input; no messages.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            objects.Clear();
            s_PendingDestroys.Clear();
            s_Coroutines.Clear();
            s_Building = false;
            s_FixedTime = 0;
            SceneManager.s_Scenes.Clear();
            SceneManager.s_Pending = null;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            Physics.Reset();
            PlayerPrefs.ResetCache();
            Gizmos.Drawn.Clear();
            EventSystems.EventSystem.current = null;
        }

        // One frame of that many unscaled seconds: fixed steps (FixedUpdate, physics), Start,
        // Update, coroutines, LateUpdate, destroys (before rendering, as Unity documents),
        // end-of-frame coroutines (after rendering) and their destroys, a pending scene load.
        public static void Frame(float seconds)
        {
            Input.BeginFrame();
            Time.frameCount++;
            Time.m_UnscaledDeltaTime = seconds;
            Time.m_DeltaTime = seconds * Time.timeScale;
            Time.realtimeSinceStartup += seconds;
            Time.time += Time.m_DeltaTime;
            s_FixedTime += Time.m_DeltaTime;
            while (Time.fixedDeltaTime > 0 && s_FixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                s_FixedTime -= Time.fixedDeltaTime;
                RunStarts();
                Time.m_InFixedStep = true;
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.m_InFixedStep = false;
            }
            RunStarts();
            Each("Update");
            ResumeCoroutines(false);
            Each("LateUpdate");
            ProcessDestroys();
            ResumeCoroutines(true);
            ProcessDestroys();
            if (SceneManager.s_Pending != null) LoadPendingScene();
        }

        // Calls the message on every active, enabled MonoBehaviour of the loaded scenes.
        public static void Broadcast(string message, object arg)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && Live(go) && mb.m_Enabled && !mb.m_Destroyed) Send(mb, message, arg);
        }

        public static void DrawGizmosSelected(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) Send(mb, "OnDrawGizmosSelected", null);
        }

        // The root scene objects (kept ones too), creation order.
        public static IEnumerable<GameObject> RootObjects
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in objects)
                    if (go.transform.m_Parent == null && !go.m_Asset && !go.m_Destroyed) roots.Add(go);
                return roots;
            }
        }

        // ---- messages ----

        static bool Live(GameObject go) { return !s_Building && go.InScene && go.activeInHierarchy; }

        // Brings the object's MonoBehaviours in line with its state: Awake, OnEnable, OnDisable;
        // coroutines stop when the object is no longer active. Held while a scene is built.
        internal static void Sync(GameObject go)
        {
            if (s_Building || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                bool live = Live(go);
                if (live && !mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    Send(mb, "Awake", null);
                    live = Live(go);
                }
                bool on = live && mb.m_Enabled && !mb.m_Destroyed;
                if (on && !mb.m_OnEnableSent) { mb.m_OnEnableSent = true; Send(mb, "OnEnable", null); }
                else if (!on && mb.m_OnEnableSent) { mb.m_OnEnableSent = false; Send(mb, "OnDisable", null); }
                if (!live) StopCoroutines(mb);
            }
        }

        internal static void SyncTree(GameObject go)
        {
            Sync(go);
            foreach (Transform child in go.transform.m_Children.ToArray()) SyncTree(child.gameObject);
        }

        // Calls the named method (private/protected/public, most derived first) if the type has it;
        // a method returning IEnumerator is started as a coroutine. Exceptions are logged.
        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name, arg != null);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        static MethodInfo Find(Type type, string name, bool hasArg)
        {
            var key = (type, name, hasArg);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && none == null && one == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethod) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && none == null) none = m;
                    if (n == 1 && one == null) one = m;
                }
            found = hasArg ? one ?? none : none ?? one;
            s_Methods[key] = found;
            return found;
        }

        // As Unity's console: the exception goes to standard error and to Application.logMessageReceived.
        internal static void LogException(Exception e)
        {
            string condition = e.GetType().Name + ": " + e.Message;
            Console.Error.WriteLine(condition + "\n" + e.StackTrace);
            Application.CallLogCallback(condition, e.StackTrace, LogType.Exception);
        }

        static void RunStarts()
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Started && mb.m_Enabled && !mb.m_Destroyed && Live(go))
                    {
                        mb.m_Started = true;
                        Send(mb, "Start", null);
                    }
        }

        static void Each(string message)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!Live(go)) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Started && mb.m_Enabled && !mb.m_Destroyed && Live(go)) Send(mb, message, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines) if (co.m_Owner == (object)owner) co.m_Done = true;
        }

        // Runs the routine to its next wait; a nested IEnumerator runs (from its first step) to its
        // end before the outer one goes on.
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.m_Done = true; return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = y;
                co.m_Frame = Time.frameCount;
                if (y is WaitForSeconds w) co.m_Until = Time.time + w.m_Seconds;
                return;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Wait is WaitForEndOfFrame != endOfFrame) continue;
                // null (or anything else) waits for the next frame; WaitForSeconds also for its time.
                if (endOfFrame || (Time.frameCount > co.m_Frame && (!(co.m_Wait is WaitForSeconds) || Time.time >= co.m_Until))) Step(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        // ---- destroys and scenes ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj == null || obj.m_DestroyPending) return;
            obj.m_DestroyPending = true;
            s_PendingDestroys.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (s_PendingDestroys.Count > 0)
            {
                Object o = s_PendingDestroys[0];
                s_PendingDestroys.RemoveAt(0);
                DestroyNow(o);
            }
        }

        // OnDisable then OnDestroy (for those that had Awake), then gone and detached from the parent.
        static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                Collect(go, all);
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_OnEnableSent) { mb.m_OnEnableSent = false; Send(mb, "OnDisable", null); }
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb) { StopCoroutines(mb); if (mb.m_Awoken) Send(mb, "OnDestroy", null); }
                        c.m_Destroyed = true;
                    }
                foreach (GameObject g in all) { g.m_Destroyed = true; objects.Remove(g); }
                go.transform.Attach(null);
            }
            else if (o is Component comp)
            {
                if (comp is Transform) return;
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_OnEnableSent) { mb.m_OnEnableSent = false; Send(mb, "OnDisable", null); }
                    StopCoroutines(mb);
                    if (mb.m_Awoken) Send(mb, "OnDestroy", null);
                }
                comp.m_Destroyed = true;
                comp.gameObject.m_Components.Remove(comp);
            }
            else o.m_Destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.m_Children) Collect(child.gameObject, all);
        }

        // Every scene object not kept by DontDestroyOnLoad is destroyed, then the builder runs with
        // messages held; then Awake/OnEnable run object by object in creation order.
        static void LoadPendingScene()
        {
            string name = SceneManager.s_Pending;
            SceneManager.s_Pending = null;
            if (!SceneManager.s_Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.m_Parent == null && !go.m_Asset && !go.m_Keep) DestroyNow(go);
            ProcessDestroys();
            s_Building = true;
            build();
            s_Building = false;
            foreach (GameObject go in objects.ToArray()) Sync(go);
            ProcessDestroys();
        }
    }
}
