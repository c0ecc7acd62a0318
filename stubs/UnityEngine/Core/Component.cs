// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject?.m_transform; }
        }

        internal override string GetNameCore()
        {
            return m_gameObject != null ? m_gameObject.name : base.GetNameCore();
        }

        internal override void SetNameCore(string value)
        {
            if (m_gameObject != null)
            {
                m_gameObject.name = value;
            }
            else
            {
                base.SetNameCore(value);
            }
        }

        // Hooks for engine stand-in components: called when the object first becomes active in a
        // scene (where Awake would run) and when the component is destroyed.
        internal virtual void EngineAwake()
        {
        }

        internal virtual void EngineOnDestroy()
        {
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_gameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return m_gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.BroadcastMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (this is MonoBehaviour mb)
                {
                    Lifecycle.Refresh(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;
        internal bool m_enabledState;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (m_gameObject == null || !m_gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, null);
            EngineLoop.s_coroutines.Add(c);
            Coroutines.Run(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = value == null ? Messages.Call(this, methodName) : Messages.Call(this, methodName, value);
            if (!(result is IEnumerator routine))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            Coroutine c = StartCoroutine(routine);
            if (c != null)
            {
                c.m_methodName = methodName;
            }
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_owner == this)
            {
                routine.m_done = true;
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in EngineLoop.s_coroutines)
            {
                if (c.m_owner == this && c.m_routine == routine)
                {
                    c.m_done = true;
                }
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in EngineLoop.s_coroutines)
            {
                if (c.m_owner == this && c.m_methodName == methodName)
                {
                    c.m_done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.s_coroutines)
            {
                if (ReferenceEquals(c.m_owner, this))
                {
                    c.m_done = true;
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.s_invokes.Add(new InvokeEntry(this, methodName, Time.s_time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A repeat rate of zero or less makes this a one-shot call in this stub, because
            // RunInvokes only reschedules entries whose Rate is positive; Unity instead throws
            // when the repeat rate is not above a small positive minimum.
            EngineLoop.s_invokes.Add(new InvokeEntry(this, methodName, Time.s_time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            EngineLoop.s_invokes.RemoveAll(e => ReferenceEquals(e.Target, this));
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.s_invokes.RemoveAll(e => ReferenceEquals(e.Target, this) && e.Method == methodName);
        }

        public bool IsInvoking()
        {
            return EngineLoop.s_invokes.Exists(e => ReferenceEquals(e.Target, this));
        }

        public bool IsInvoking(string methodName)
        {
            return EngineLoop.s_invokes.Exists(e => ReferenceEquals(e.Target, this) && e.Method == methodName);
        }
    }

    internal sealed class InvokeEntry
    {
        public readonly MonoBehaviour Target;
        public readonly string Method;
        public double Due;
        public readonly float Rate;

        public InvokeEntry(MonoBehaviour target, string method, double due, float rate)
        {
            Target = target;
            Method = method;
            Due = due;
            Rate = rate;
        }
    }
}
