// Stands in for the engine's UnityEvent family: persistent listeners (what the editor wires, copied
// with the object by Instantiate) and runtime listeners (AddListener), called in that order.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal sealed class PersistentCall
        {
            public object target;
            public MethodInfo method;
            public object[] arguments;
        }

        internal List<PersistentCall> m_persistent = new List<PersistentCall>();
        private readonly List<Delegate> m_runtime = new List<Delegate>();

        /// <summary>Host-facing: wires a listener as the editor does, kept when the object is copied.</summary>
        public void AddPersistentListener(Delegate call)
        {
            m_persistent.Add(new PersistentCall { target = call.Target, method = call.Method });
        }

        /// <summary>Host-facing: wires a listener with a fixed argument, as the editor does.</summary>
        public void AddPersistentListener<T>(UnityAction<T> call, T argument)
        {
            m_persistent.Add(new PersistentCall { target = call.Target, method = call.Method, arguments = new object[] { argument } });
        }

        protected void AddCall(Delegate call) { m_runtime.Add(call); }
        /// <summary>
        /// Removes only the first runtime listener equal to the given delegate, so a listener added
        /// twice stays once, whereas Unity removes every runtime call with that target and method.
        /// </summary>
        protected void RemoveCall(Delegate call) { m_runtime.Remove(call); }

        internal void CopyFrom(UnityEventBase other, Func<object, object> remap)
        {
            m_persistent = other.m_persistent.ConvertAll(p => new PersistentCall { target = remap(p.target), method = p.method, arguments = p.arguments });
        }

        protected void Call(object[] args, Action<Delegate> invokeRuntime)
        {
            foreach (var p in m_persistent.ToArray())
            {
                if (p.target is Object o && !o) continue;
                try { p.method.Invoke(p.target, p.arguments ?? (p.method.GetParameters().Length == 0 ? null : args)); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            foreach (var d in m_runtime.ToArray()) invokeRuntime(d);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { Call(new object[0], d => ((UnityAction)d)()); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { Call(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0)); }
    }

    /// <summary>
    /// This event and the four-argument one below get no AddListener or RemoveListener in this
    /// stub, though Unity's have both.
    /// </summary>
    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { Call(new object[] { arg0, arg1, arg2 }, d => ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2)); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { Call(new object[] { arg0, arg1, arg2, arg3 }, d => ((UnityAction<T0, T1, T2, T3>)d)(arg0, arg1, arg2, arg3)); }
    }
}
