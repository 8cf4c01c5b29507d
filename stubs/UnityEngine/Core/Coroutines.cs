// Stands in for the engine's coroutines and yield instructions: a coroutine resumes after the frame's
// Update (null, WaitForSeconds in scaled time, an AsyncOperation once done), after a fixed step
// (WaitForFixedUpdate), at the end of the frame (WaitForEndOfFrame), or when the coroutine it waits
// for ends; it stops with its behaviour's GameObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Start runs a routine up to its first yield at once. Step records what it waits for, and
    /// Resume, called by Engine once per phase, advances those that are due. Finish steps every
    /// coroutine waiting on the one that ended.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal Coroutines.Phase m_phase;
        internal object m_waitFor;
        internal float m_until;
        internal int m_frame;
        internal bool m_done;
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_level = -1;
        internal float m_progress;
        internal bool m_done;
        public bool isDone { get { return m_done; } }
        public float progress { get { return m_progress; } }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Loads here ignore priority, which Unity uses to order async operations.
        /// </summary>
        public int priority { get; set; }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset { get { return m_asset; } }
    }

    internal static class Coroutines
    {
        internal enum Phase { Update, Fixed, EndOfFrame, Child }

        private static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static void Clear() { s_running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_owner = owner, m_routine = routine };
            s_running.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            if (c.m_done) return;
            bool more;
            try { more = c.m_routine.MoveNext(); }
            catch (Exception e) { Debug.Exception(e, c.m_owner); more = false; }
            if (!more)
            {
                Finish(c);
                return;
            }
            var y = c.m_routine.Current;
            c.m_frame = Time.frameCount;
            c.m_waitFor = y;
            c.m_phase = Phase.Update;
            if (y is WaitForFixedUpdate) c.m_phase = Phase.Fixed;
            else if (y is WaitForEndOfFrame) c.m_phase = Phase.EndOfFrame;
            else if (y is WaitForSeconds w) c.m_until = Time.time + w.m_seconds;
            else if (y is IEnumerator nested) y = Start(c.m_owner, nested);
            if (y is Coroutine child && !child.m_done)
            {
                c.m_phase = Phase.Child;
                child.m_waiters.Add(c);
            }
        }

        private static void Finish(Coroutine c)
        {
            c.m_done = true;
            s_running.Remove(c);
            foreach (var w in c.m_waiters.ToArray()) Step(w);
        }

        internal static void Resume(Phase phase)
        {
            foreach (var c in s_running.ToArray())
            {
                if (c.m_done || c.m_phase != phase) continue;
                if (!c.m_owner || !c.m_owner.gameObject.activeInHierarchy)
                {
                    Kill(c);
                    continue;
                }
                if (phase == Phase.Update)
                {
                    if (c.m_frame >= Time.frameCount) continue;
                    if (c.m_waitFor is WaitForSeconds && Time.time < c.m_until) continue;
                    if (c.m_waitFor is AsyncOperation op && !op.isDone) continue;
                }
                Step(c);
            }
        }

        private static void Kill(Coroutine c)
        {
            c.m_done = true;
            s_running.Remove(c);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in s_running.ToArray())
                if (c.m_owner == (object)owner && (routine == null || c.m_routine == routine)) Kill(c);
        }
    }
}
