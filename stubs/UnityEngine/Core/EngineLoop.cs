// Stand-in for the Unity player's frame loop: it keeps the objects of the scene, calls the scripts'
// messages by name in the engine's order (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnDisable, OnDestroy), runs Invoke/InvokeRepeating and coroutines, and destroys objects at the end
// of the frame. An exception in a script is logged with Debug.LogException and the loop goes on.
// EngineHost is the public entry for the host program (start/) and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    // Runs the stand-in's frames. Each frame advances Time by a fixed step (1/Application.targetFrameRate,
    // or 1/60 s when no rate is set); RunFrame/RunFrames/RunUntil do not wait (except up to 20 ms before a
    // frame while a web transfer is under way), so tests run as fast as the code allows; RunUntilQuit (and any run while 'paced' is set) sleeps so that a frame lasts its step
    // in real time.
    public static class EngineHost
    {
        public static bool paced { get; set; }

        public static void RunFrame() { EngineLoop.RunFrame(); }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !Application.s_QuitRequested; i++) EngineLoop.RunFrame();
        }

        // Runs frames until the condition holds (checked before each frame) or maxFrames have run;
        // answers whether the condition held.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                if (Application.s_QuitRequested) return false;
                EngineLoop.RunFrame();
            }
            return condition();
        }

        // Runs paced frames until Application.Quit is called (which sends OnApplicationQuit and saves
        // PlayerPrefs), then destroys every object, as the player does on exit.
        public static void RunUntilQuit()
        {
            bool wasPaced = paced;
            paced = true;
            try
            {
                while (!Application.s_QuitRequested) EngineLoop.RunFrame();
            }
            finally { paced = wasPaced; }
            EngineLoop.DestroyAllObjects();
        }

        public static bool quitRequested { get { return Application.s_QuitRequested; } }

        // Destroys every object and resets time, scenes, quit state and the PlayerPrefs cache, so that
        // a test starts clean (Application's paths are read again from the environment).
        public static void Reset() { EngineLoop.Reset(); }
    }

    internal static class EngineLoop
    {
        sealed class MessageSet
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
            public float Rate;
            public bool Cancelled;
        }

        sealed class DelayedDestroy
        {
            public Object Target;
            public float Due;
        }

        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly LinkedList<GameObject> s_Objects = new LinkedList<GameObject>();
        static readonly Dictionary<Type, MessageSet> s_Messages = new Dictionary<Type, MessageSet>();
        static readonly Dictionary<string, MethodInfo[]> s_Named = new Dictionary<string, MethodInfo[]>();
        static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static List<Object> s_DestroyQueue = new List<Object>();
        static List<DelayedDestroy> s_Delayed = new List<DelayedDestroy>();
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static bool s_InFrame;

        // Raised once a frame after Update, for engine components that advance their own state.
        internal static event Action EngineTick;

        // ---- registry ----------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            go.m_Node = s_Objects.AddLast(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (LinkedListNode<GameObject> n = s_Objects.First; n != null; n = n.Next)
                if (!n.Value.m_IsAsset) yield return n.Value;
        }

        // Objects of a type: GameObjects or components (of active GameObjects unless includeInactive,
        // which also takes the assets held by Resources/AssetBundle).
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            bool wantGameObjects = type.IsAssignableFrom(typeof(GameObject));
            List<Object> found = new List<Object>();
            for (LinkedListNode<GameObject> n = s_Objects.First; n != null; n = n.Next)
            {
                GameObject go = n.Value;
                if (includeInactive ? go.m_Destroyed : !go.activeInHierarchy) continue;
                if (wantGameObjects) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
            }
            return found;
        }

        // ---- message lookup ----------------------------------------------------------------

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
                || t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object);
        }

        static MethodInfo FindParameterless(Type type, string name)
        {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        static MessageSet Messages(Type type)
        {
            MessageSet set;
            if (s_Messages.TryGetValue(type, out set)) return set;
            set = new MessageSet
            {
                Awake = FindParameterless(type, "Awake"),
                OnEnable = FindParameterless(type, "OnEnable"),
                Start = FindParameterless(type, "Start"),
                FixedUpdate = FindParameterless(type, "FixedUpdate"),
                Update = FindParameterless(type, "Update"),
                LateUpdate = FindParameterless(type, "LateUpdate"),
                OnDisable = FindParameterless(type, "OnDisable"),
                OnDestroy = FindParameterless(type, "OnDestroy"),
                OnApplicationQuit = FindParameterless(type, "OnApplicationQuit"),
            };
            s_Messages[type] = set;
            return set;
        }

        // Methods of a type with that name taking no or one parameter, most derived first.
        static MethodInfo[] Named(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + "|" + name;
            MethodInfo[] found;
            if (s_Named.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
            found = list.ToArray();
            s_Named[key] = found;
            return found;
        }

        static MethodInfo Pick(MethodInfo[] methods, object value, out object[] args)
        {
            args = null;
            MethodInfo noArgs = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (noArgs == null) noArgs = m; continue; }
                Type pt = ps[0].ParameterType;
                bool fits = value == null ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsInstanceOfType(value);
                if (fits)
                {
                    args = new object[] { value };
                    return m;
                }
            }
            return noArgs;
        }

        static object Call(Object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }

        internal static void CallMessage(Object target, string name)
        {
            MethodInfo m = FindParameterless(target.GetType(), name);
            if (m != null) Call(target, m, null);
        }

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.m_Destroyed) continue;
                object[] args;
                MethodInfo m = Pick(Named(mb.GetType(), name), value, out args);
                if (m == null) continue;
                received = true;
                Call(mb, m, args);
            }
            return received;
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
        {
            object[] args;
            MethodInfo m = Pick(Named(mb.GetType(), name), value, out args);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
            return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
        }

        // ---- lifecycle ---------------------------------------------------------------------

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            MessageSet msg = Messages(mb.GetType());
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                if (msg.Awake != null) Call(mb, msg.Awake, null);
                if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            }
            if (mb.m_Enabled && !mb.m_EnabledState)
            {
                mb.m_EnabledState = true;
                List(mb);
                if (msg.OnEnable != null) Call(mb, msg.OnEnable, null);
            }
            if (mb.m_EnabledState && !mb.m_Started && !mb.m_StartQueued)
            {
                mb.m_StartQueued = true;
                s_StartQueue.Add(mb);
            }
        }

        static void List(MonoBehaviour mb)
        {
            if (mb.m_Listed) return;
            mb.m_Listed = true;
            s_Behaviours.Add(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_EnabledState) return;
            mb.m_EnabledState = false;
            MethodInfo m = Messages(mb.GetType()).OnDisable;
            if (m != null) Call(mb, m, null);
        }

        static List<GameObject> Hierarchy(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (Transform t in root.m_Transform.AllInHierarchy()) list.Add(t.m_GameObject);
            return list;
        }

        // The GameObject just became active in the hierarchy: Awake and OnEnable for its scripts and
        // those of its active children, object by object.
        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in Hierarchy(root))
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!go.activeInHierarchy) break;
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) AwakeAndEnable(mb);
                }
            }
        }

        // The GameObject just became inactive: OnDisable for its enabled scripts, and their coroutines stop.
        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Hierarchy(root))
            {
                if (go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    Disable(mb);
                    Coroutines.StopAll(mb);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if ((object)mb == null || mb.m_Destroyed || (object)mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) AwakeAndEnable(mb);
            else Disable(mb);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.m_Destroyed) return null;
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(Transform)) return go.m_Transform;
            if (type == typeof(RectTransform)) return Transform.MakeRect(go);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            Component c = CreateComponent(type);
            if ((object)c == null) return null;
            Attach(go, c);
            if (c is MonoBehaviour mb && go.activeInHierarchy) AwakeAndEnable(mb);
            return c;
        }

        internal static Component CreateComponent(Type type)
        {
            try
            {
                if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    return (Component)Activator.CreateInstance(type, true);
                return (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
        }

        // ---- destruction -------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                s_Delayed.Add(new DelayedDestroy { Target = obj, Due = Time.time + t });
                return;
            }
            if (obj.m_DestroyQueued) return;
            obj.m_DestroyQueued = true;
            s_DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    if ((object)c.m_GameObject != null && !c.m_GameObject.m_Destroyed)
                        Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                DestroyComponent(c);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    CallMessage(obj, "OnDisable");
                    CallMessage(obj, "OnDestroy");
                }
                obj.m_Destroyed = true;
                obj.OnEngineDestroy();
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                MethodInfo m = Messages(mb.GetType()).OnDestroy;
                if (mb.m_Awoken && m != null) Call(mb, m, null);
                Coroutines.StopAll(mb);
            }
            if ((object)c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
            c.OnEngineDestroy();
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> all = Hierarchy(root);
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb) Disable(mb);
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    MethodInfo m = Messages(mb.GetType()).OnDestroy;
                    if (mb.m_Awoken && !mb.m_Destroyed && m != null) Call(mb, m, null);
                }
            Transform parent = root.m_Transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(root.m_Transform);
            root.m_Transform.m_Parent = null;
            foreach (GameObject go in all)
            {
                if (go.m_Destroyed) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                    c.m_Destroyed = true;
                    c.OnEngineDestroy();
                }
                go.m_Destroyed = true;
                if (go.m_Node != null && go.m_Node.List != null) s_Objects.Remove(go.m_Node);
                go.m_Node = null;
                go.OnEngineDestroy();
            }
        }

        static void ProcessDestroyQueue()
        {
            for (int pass = 0; pass < 100 && s_DestroyQueue.Count > 0; pass++)
            {
                List<Object> queue = s_DestroyQueue;
                s_DestroyQueue = new List<Object>();
                foreach (Object o in queue)
                {
                    o.m_DestroyQueued = false;
                    DestroyNow(o);
                }
            }
        }

        // Scene change: every root object not kept by DontDestroyOnLoad goes.
        internal static void DestroySceneObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in SceneObjects())
                if (go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) roots.Add(go);
            foreach (GameObject go in roots) DestroyNow(go);
        }

        // ---- invoke ------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            if (mb.m_Destroyed) return;
            s_Invokes.Add(new InvokeEntry { Target = mb, Method = method, Due = Time.time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (e.Target == (object)mb && (method == null || e.Method == method)) e.Cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (!e.Cancelled && e.Target == (object)mb && (method == null || e.Method == method)) return true;
            return false;
        }

        static void RunInvokes()
        {
            s_Invokes.RemoveAll(e => e.Cancelled || e.Target.m_Destroyed);
            InvokeEntry[] due = s_Invokes.FindAll(e => e.Due <= Time.time).ToArray();
            Array.Sort(due, (a, b) => a.Due.CompareTo(b.Due));
            foreach (InvokeEntry e in due)
            {
                if (e.Cancelled || e.Target.m_Destroyed) continue;
                if (e.Rate < 0f) e.Cancelled = true;
                else e.Due += Math.Max(e.Rate, 0.0001f);
                MethodInfo m = FindParameterless(e.Target.GetType(), e.Method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                    continue;
                }
                Call(e.Target, m, null);
            }
        }

        // ---- the frame ---------------------------------------------------------------------

        static MonoBehaviour[] Running()
        {
            s_Behaviours.RemoveAll(mb =>
            {
                if (mb.m_EnabledState && !mb.m_Destroyed) return false;
                mb.m_Listed = false;
                return true;
            });
            return s_Behaviours.ToArray();
        }

        static void CallOnRunning(MonoBehaviour[] behaviours, Func<MessageSet, MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.m_EnabledState || mb.m_Destroyed || !mb.m_Started) continue;
                MethodInfo m = pick(Messages(mb.GetType()));
                if (m != null) Call(mb, m, null);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100 && s_StartQueue.Count > 0; pass++)
            {
                List<MonoBehaviour> queue = s_StartQueue;
                s_StartQueue = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in queue)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Started || mb.m_Destroyed || !mb.m_EnabledState) continue;
                    mb.m_Started = true;
                    MethodInfo m = Messages(mb.GetType()).Start;
                    if (m == null) continue;
                    IEnumerator routine = Call(mb, m, null) as IEnumerator;
                    if (routine != null && !mb.m_Destroyed) Coroutines.Start(mb, routine, null);
                }
            }
        }

        internal static void RunFrame()
        {
            if (s_InFrame) throw new InvalidOperationException("RunFrame called from inside a frame");
            s_InFrame = true;
            try
            {
                long frameStart = s_Clock.ElapsedTicks;
                Time.BeginFrame();
                if (!EngineHost.paced) Networking.WebOperations.WaitBriefly();
                Networking.WebOperations.Poll();
                SceneManagement.SceneManager.ProcessPending();
                RunDelayedDestroys();
                RunStarts();

                while (Time.BeginFixedStep())
                {
                    CallOnRunning(Running(), s => s.FixedUpdate);
                    Coroutines.RunFixedWaits();
                }
                Time.EndFixedSteps();

                CallOnRunning(Running(), s => s.Update);
                RunInvokes();
                Coroutines.RunFrameWaits();
                Action tick = EngineTick;
                if (tick != null)
                {
                    try { tick(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                CallOnRunning(Running(), s => s.LateUpdate);
                ProcessDestroyQueue();
                Coroutines.RunEndOfFrameWaits();
                ProcessDestroyQueue();

                if (EngineHost.paced)
                {
                    double elapsed = (s_Clock.ElapsedTicks - frameStart) / (double)Stopwatch.Frequency;
                    double wait = Time.unscaledDeltaTime - elapsed;
                    if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
            finally { s_InFrame = false; }
        }

        static void RunDelayedDestroys()
        {
            if (s_Delayed.Count == 0) return;
            List<DelayedDestroy> due = s_Delayed.FindAll(d => d.Due <= Time.time);
            s_Delayed.RemoveAll(d => d.Due <= Time.time);
            foreach (DelayedDestroy d in due) QueueDestroy(d.Target, 0f);
        }

        // Application.Quit: OnApplicationQuit to every running script.
        internal static void SendApplicationQuit()
        {
            foreach (GameObject go in new List<GameObject>(SceneObjects()))
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                    {
                        MethodInfo m = Messages(mb.GetType()).OnApplicationQuit;
                        if (m != null) Call(mb, m, null);
                    }
        }

        internal static void DestroyAllObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_Objects)
                if (go.m_Transform.m_Parent == null) roots.Add(go);
            foreach (GameObject go in roots) DestroyNow(go);
        }

        internal static void Reset()
        {
            DestroyAllObjects();
            s_Objects.Clear();
            s_InFrame = false;
            s_Behaviours = new List<MonoBehaviour>();
            s_StartQueue = new List<MonoBehaviour>();
            s_Invokes = new List<InvokeEntry>();
            s_DestroyQueue = new List<Object>();
            s_Delayed = new List<DelayedDestroy>();
            Coroutines.Reset();
            Networking.WebOperations.Reset();
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            Application.Reset();
            PlayerPrefs.Reset();
        }
    }
}
