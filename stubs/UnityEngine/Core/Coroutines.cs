// Stand-in for Unity's coroutines and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame,
// WaitForFixedUpdate, CustomYieldInstruction, WaitUntil/WaitWhile, AsyncOperation) and the scheduler
// that resumes them on the frame loop: yield null / WaitForSeconds / AsyncOperation after Update,
// WaitForFixedUpdate after FixedUpdate, WaitForEndOfFrame at the end of the frame; a yielded
// IEnumerator runs nested; a yielded Coroutine is waited for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_WaitUntil) return true;
                m_WaitUntil = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        internal readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal bool m_Done;
        internal Coroutines.Wait m_Wait;
        internal int m_Frame;
        internal float m_Until;
        internal AsyncOperation m_Async;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            m_Owner = owner;
            m_Root = root;
            m_MethodName = methodName;
            m_Stack.Add(root);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_Completed;
        bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }
        public virtual float progress { get { return m_IsDone ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add { if (m_IsDone) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        // Marks the operation done (on the frame loop) and raises completed.
        internal void SetDone()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            Action<AsyncOperation> c = m_Completed;
            m_Completed = null;
            if (c == null) return;
            try { c(this); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    internal static class Coroutines
    {
        internal enum Wait { None, Frame, Seconds, Async, Fixed, EndOfFrame, Coroutine }

        static List<Coroutine> s_Frame = new List<Coroutine>();
        static List<Coroutine> s_Fixed = new List<Coroutine>();
        static List<Coroutine> s_End = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed || (object)owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            owner.m_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_Wait = Wait.None;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object current = top.Current;
                if (current == null) { Park(co, Wait.Frame, s_Frame); return; }
                if (current is WaitForSeconds wfs)
                {
                    co.m_Until = Time.time + wfs.m_Seconds;
                    Park(co, Wait.Seconds, s_Frame);
                    return;
                }
                if (current is WaitForFixedUpdate) { Park(co, Wait.Fixed, s_Fixed); return; }
                if (current is WaitForEndOfFrame) { Park(co, Wait.EndOfFrame, s_End); return; }
                if (current is Coroutine other)
                {
                    if (other.m_Done) continue;
                    co.m_Wait = Wait.Coroutine;
                    other.m_Waiters.Add(co);
                    return;
                }
                if (current is AsyncOperation op)
                {
                    if (op.isDone) continue;
                    co.m_Async = op;
                    Park(co, Wait.Async, s_Frame);
                    return;
                }
                if (current is IEnumerator nested) { co.m_Stack.Add(nested); continue; }
                Park(co, Wait.Frame, s_Frame);
                return;
            }
        }

        static void Park(Coroutine co, Wait wait, List<Coroutine> list)
        {
            co.m_Wait = wait;
            co.m_Frame = Time.frameCount;
            list.Add(co);
        }

        static void Finish(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            co.m_Wait = Wait.None;
            co.m_Owner.m_Coroutines.Remove(co);
            if (co.m_Waiters.Count == 0) return;
            Coroutine[] waiters = co.m_Waiters.ToArray();
            co.m_Waiters.Clear();
            foreach (Coroutine w in waiters)
                if (!w.m_Done && w.m_Wait == Wait.Coroutine) Step(w);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
        {
            foreach (Coroutine co in owner.m_Coroutines.ToArray())
            {
                if ((routine != null && co.m_Root == routine) || (coroutine != null && co == coroutine)
                    || (methodName != null && co.m_MethodName == methodName))
                    Finish(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (owner.m_Coroutines.Count == 0) return;
            foreach (Coroutine co in owner.m_Coroutines.ToArray()) Finish(co);
        }

        // After Update: yield null, WaitForSeconds and AsyncOperation.
        internal static void RunFrameWaits()
        {
            List<Coroutine> list = s_Frame;
            s_Frame = new List<Coroutine>();
            foreach (Coroutine co in list)
            {
                if (co.m_Done) continue;
                bool ready = co.m_Frame < Time.frameCount;
                if (ready && co.m_Wait == Wait.Seconds) ready = Time.time >= co.m_Until;
                else if (ready && co.m_Wait == Wait.Async) ready = co.m_Async.isDone;
                if (ready) Step(co);
                else s_Frame.Add(co);
            }
        }

        internal static void RunFixedWaits() { Run(ref s_Fixed); }

        internal static void RunEndOfFrameWaits() { Run(ref s_End); }

        static void Run(ref List<Coroutine> waiting)
        {
            List<Coroutine> list = waiting;
            waiting = new List<Coroutine>();
            foreach (Coroutine co in list)
                if (!co.m_Done) Step(co);
        }

        internal static void Reset()
        {
            s_Frame = new List<Coroutine>();
            s_Fixed = new List<Coroutine>();
            s_End = new List<Coroutine>();
        }
    }
}
