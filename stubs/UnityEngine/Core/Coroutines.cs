// Stand-in for UnityEngine's coroutines and yield instructions (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Implemented by stand-in objects a coroutine may wait on (e.g. WWW): the coroutine resumes
    // once IsDone is true.
    public interface IEngineWaitable
    {
        bool IsDone { get; }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return m_predicate(); }
        }
    }

    // Counts the engine's unscaled clock (which advances by EngineLoop.FrameStep per frame).
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double m_until;

        public WaitForSecondsRealtime(float time)
        {
            m_until = Time.s_unscaledTime + time;
        }

        public override bool keepWaiting
        {
            get { return Time.s_unscaledTime < m_until - Coroutines.Epsilon; }
        }
    }

    // A background operation (scene load, web request, asset bundle...). Stand-ins derive from
    // it and either call Finish() or override PollDone().
    public class AsyncOperation : YieldInstruction
    {
        bool m_done;
        Action<AsyncOperation> m_completed;

        public bool isDone
        {
            get
            {
                if (!m_done && PollDone())
                {
                    Finish();
                }
                return m_done;
            }
        }

        public float progress { get; internal set; }

        /// <summary>
        /// The base class here only stores this flag and never reads it, so isDone is not held
        /// back; in Unity, false keeps a scene load at progress 0.9 with isDone still false.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_done)
                {
                    value?.Invoke(this);
                }
                else
                {
                    m_completed += value;
                }
            }
            remove
            {
                m_completed -= value;
            }
        }

        internal virtual bool PollDone()
        {
            return false;
        }

        internal void Finish()
        {
            if (m_done)
            {
                return;
            }
            m_done = true;
            progress = 1f;
            Action<AsyncOperation> handlers = m_completed;
            m_completed = null;
            try
            {
                handlers?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal Coroutines.Wait m_wait;
        internal double m_until;
        internal Func<bool> m_condition;
        internal int m_suspendFrame;
        internal long m_suspendFixed;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_routine = routine;
            m_methodName = methodName;
            m_stack.Push(routine);
        }
    }

    internal static class Coroutines
    {
        internal const double Epsilon = 1e-5;

        internal enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Condition,
        }

        // Runs a coroutine until its next yield (nested enumerators run in place).
        internal static void Run(Coroutine c)
        {
            while (!c.m_done)
            {
                if (!Object.IsAlive(c.m_owner))
                {
                    c.m_done = true;
                    return;
                }
                IEnumerator top = c.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_owner);
                    c.m_done = true;
                    return;
                }
                if (c.m_done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0)
                    {
                        c.m_done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                c.m_suspendFrame = Time.s_frameCount;
                c.m_suspendFixed = EngineLoop.s_fixedPasses;
                c.m_condition = null;
                switch (y)
                {
                    case null:
                        c.m_wait = Wait.NextFrame;
                        return;
                    case WaitForSeconds w:
                        c.m_wait = Wait.Seconds;
                        c.m_until = Time.s_time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_wait = Wait.EndOfFrame;
                        return;
                    case WaitForFixedUpdate _:
                        c.m_wait = Wait.FixedUpdate;
                        return;
                    case Coroutine other:
                        c.m_wait = Wait.Condition;
                        c.m_condition = () => other.m_done;
                        return;
                    case AsyncOperation op:
                        c.m_wait = Wait.Condition;
                        c.m_condition = () => op.isDone;
                        return;
                    case IEngineWaitable waitable:
                        c.m_wait = Wait.Condition;
                        c.m_condition = () => waitable.IsDone;
                        return;
                    case IEnumerator nested:
                        c.m_stack.Push(nested);
                        continue;
                }
                // For any other yielded object Unity just waits one frame; this stub also treats
                // an object with a bool isDone or keepWaiting property, found by reflection, as a
                // condition to wait on.
                c.m_wait = Wait.NextFrame;
                c.m_condition = ConditionByReflection(y);
                if (c.m_condition != null)
                {
                    c.m_wait = Wait.Condition;
                }
                return;
            }
        }

        // Any other yielded object exposing a bool 'isDone' or 'keepWaiting' property.
        static Func<bool> ConditionByReflection(object y)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo done = y.GetType().GetProperty("isDone", flags);
            if (done != null && done.PropertyType == typeof(bool))
            {
                return () => (bool)done.GetValue(y);
            }
            PropertyInfo keep = y.GetType().GetProperty("keepWaiting", flags);
            if (keep != null && keep.PropertyType == typeof(bool))
            {
                return () => !(bool)keep.GetValue(y);
            }
            return null;
        }

        // Resumes the coroutines waiting for one of the given phases.
        internal static void Resume(bool frame, bool endOfFrame, bool fixedUpdate)
        {
            foreach (Coroutine c in EngineLoop.s_coroutines.ToArray())
            {
                if (c.m_done)
                {
                    continue;
                }
                if (!Object.IsAlive(c.m_owner) || !c.m_owner.m_gameObject.IsLive)
                {
                    c.m_done = true;
                    continue;
                }
                if (Ready(c, frame, endOfFrame, fixedUpdate))
                {
                    Run(c);
                }
            }
            EngineLoop.s_coroutines.RemoveAll(c => c.m_done);
        }

        static bool Ready(Coroutine c, bool frame, bool endOfFrame, bool fixedUpdate)
        {
            switch (c.m_wait)
            {
                case Wait.EndOfFrame:
                    return endOfFrame;
                case Wait.FixedUpdate:
                    return fixedUpdate && EngineLoop.s_fixedPasses > c.m_suspendFixed;
            }
            if (!frame || Time.s_frameCount <= c.m_suspendFrame)
            {
                return false;
            }
            switch (c.m_wait)
            {
                case Wait.Seconds:
                    return Time.s_time >= c.m_until - Epsilon;
                case Wait.Condition:
                    try
                    {
                        return c.m_condition();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, c.m_owner);
                        c.m_done = true;
                        return false;
                    }
                default:
                    return true;
            }
        }
    }
}
