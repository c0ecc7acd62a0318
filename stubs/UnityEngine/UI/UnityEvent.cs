// Stand-in for UnityEngine.Events' UnityEvent and UnityAction (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    /// <summary>
    /// Runtime listeners (AddListener) and persistent ones (what the inspector would wire). Invoke
    /// runs the persistent ones, then a snapshot of the runtime ones, so listeners added or removed
    /// while the event runs take effect from the next Invoke, as in Unity. Runtime listeners are
    /// kept outside the object, so a copy made by Instantiate starts without them; persistent ones
    /// are data, so the copy keeps them, aimed at the copied objects, as Unity's does.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        private class PersistentCall
        {
            public Object target;
            public string methodName;
            public bool hasArgument;
            public object argument;
        }

        private static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> s_Calls =
            new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        private List<Delegate> m_Calls
        {
            get { return s_Calls.GetValue(this, _ => new List<Delegate>()); }
        }

        /// <summary>
        /// For scene and prefab builders: wires a public method of a UnityEngine.Object (a
        /// component) as the inspector does.
        /// </summary>
        public void AddPersistentListener(Delegate call)
        {
            if (!(call.Target is Object target))
            {
                throw new ArgumentException("A persistent listener must be a method of a UnityEngine.Object.");
            }
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = call.Method.Name });
        }

        /// <summary>
        /// As above, with the one constant argument the inspector can give (e.g. SetActive(true)).
        /// </summary>
        public void AddPersistentListener<T>(UnityAction<T> call, T argument)
        {
            AddPersistentListener(call);
            m_PersistentCalls[m_PersistentCalls.Count - 1].hasArgument = true;
            m_PersistentCalls[m_PersistentCalls.Count - 1].argument = argument;
        }

        protected void AddCall(Delegate call)
        {
            if (call != null)
            {
                m_Calls.Add(call);
            }
        }

        protected void RemoveCall(Delegate call)
        {
            m_Calls.RemoveAll(c => c.Equals(call));
        }

        // Persistent calls first (methods found by name on the target; the constant argument or
        // the event's arguments cut to the method's parameter count), then a snapshot of the runtime ones.
        protected Delegate[] Calls(object[] args)
        {
            foreach (var persistent in m_PersistentCalls.ToArray())
            {
                if (persistent.target == null)
                {
                    continue;
                }
                object[] given = persistent.hasArgument ? new[] { persistent.argument } : args;
                foreach (var method in persistent.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (method.Name == persistent.methodName && method.GetParameters().Length <= given.Length)
                    {
                        var used = new object[method.GetParameters().Length];
                        Array.Copy(given, used, used.Length);
                        try
                        {
                            method.Invoke(persistent.target, used);
                        }
                        catch (TargetInvocationException e)
                        {
                            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        }
                        break;
                    }
                }
            }
            return m_Calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (var call in Calls(new object[0]))
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in Calls(new object[] { arg0 }))
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var call in Calls(new object[] { arg0, arg1 }))
            {
                ((UnityAction<T0, T1>)call)(arg0, arg1);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveCall(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (var call in Calls(new object[] { arg0, arg1, arg2 }))
            {
                ((UnityAction<T0, T1, T2>)call)(arg0, arg1, arg2);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { RemoveCall(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (var call in Calls(new object[] { arg0, arg1, arg2, arg3 }))
            {
                ((UnityAction<T0, T1, T2, T3>)call)(arg0, arg1, arg2, arg3);
            }
        }
    }
}
