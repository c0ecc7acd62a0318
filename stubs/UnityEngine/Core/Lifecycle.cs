// Stand-in for the engine's script lifecycle and message dispatch (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Awake/OnEnable/OnDisable/OnDestroy bookkeeping and object destruction.
    internal static class Lifecycle
    {
        // While > 0 (a scene builder runs), Awake/OnEnable wait until the builder has finished
        // wiring the objects, as Unity runs them after a scene's objects are all deserialized.
        internal static int s_defer;

        static readonly Dictionary<Type, Type[]> s_required = new Dictionary<Type, Type[]>();

        // [RequireComponent] types of a component type and its base types.
        internal static Type[] RequiredComponents(Type type)
        {
            if (s_required.TryGetValue(type, out Type[] cached))
            {
                return cached;
            }
            List<Type> result = new List<Type>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (CustomAttributeData a in t.GetCustomAttributesData())
                {
                    // Any attribute whose type is named RequireComponent counts here, whatever its
                    // namespace; Unity honours only its own RequireComponent attribute.
                    if (a.AttributeType.Name != "RequireComponent")
                    {
                        continue;
                    }
                    foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                    {
                        if (arg.Value is Type req && !result.Contains(req))
                        {
                            result.Add(req);
                        }
                    }
                }
            }
            Type[] array = result.ToArray();
            s_required[type] = array;
            return array;
        }

        // Brings a component's messages in line with its state: Awake on first activation,
        // OnEnable/OnDisable when "active in hierarchy and enabled" changes.
        internal static void Refresh(Component c)
        {
            if (c.m_destroyed || s_defer > 0)
            {
                return;
            }
            GameObject go = c.m_gameObject;
            MonoBehaviour mb = c as MonoBehaviour;
            if (!go.IsLive)
            {
                if (mb != null)
                {
                    mb.StopAllCoroutines();
                    if (mb.m_enabledState)
                    {
                        mb.m_enabledState = false;
                        Messages.Call(mb, "OnDisable");
                    }
                }
                return;
            }
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                try
                {
                    c.EngineAwake();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                if (mb != null)
                {
                    Messages.Call(mb, "Awake");
                }
                if (c.m_destroyed || !go.IsLive)
                {
                    return;
                }
            }
            if (mb != null && mb.m_enabled != mb.m_enabledState)
            {
                mb.m_enabledState = mb.m_enabled;
                Messages.Call(mb, mb.m_enabled ? "OnEnable" : "OnDisable");
            }
        }

        // Refreshes every component of an object and of its children (after SetActive, reparenting,
        // instantiation, or the end of a scene build).
        internal static void RefreshTree(GameObject go)
        {
            if (go.m_destroyed || s_defer > 0)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_gameObject == go)
                {
                    Refresh(c);
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                RefreshTree(child.m_gameObject);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
                return;
            }
            if (c.m_destroyed)
            {
                return;
            }
            Retire(c);
            c.m_gameObject.m_components.Remove(c);
            c.m_destroyed = true;
        }

        // OnDisable (if enabled) and OnDestroy (if awoken) of one component; stops its coroutines.
        static void Retire(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.m_enabledState)
                {
                    mb.m_enabledState = false;
                    Messages.Call(mb, "OnDisable");
                }
                if (mb.m_awoken)
                {
                    Messages.Call(mb, "OnDestroy");
                }
            }
            try
            {
                c.EngineOnDestroy();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_destroyed || go.m_destroying)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
            {
                g.m_destroying = true;
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_enabledState && !mb.m_destroyed)
                    {
                        mb.m_enabledState = false;
                        Messages.Call(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (!c.m_destroyed)
                    {
                        Retire(c);
                    }
                }
            }
            Transform t = go.m_transform;
            if (ReferenceEquals(t.m_parent, null))
            {
                Transform.s_roots.Remove(t);
            }
            else
            {
                t.m_parent.m_children.Remove(t);
            }
            foreach (GameObject g in tree)
            {
                GameObject.s_all.Remove(g);
                foreach (Component c in g.m_components)
                {
                    c.m_destroyed = true;
                }
                g.m_destroyed = true;
                g.m_destroying = false;
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                Collect(child.m_gameObject, tree);
            }
        }
    }

    // MonoBehaviour messages found by reflection on the most-derived type, private ones and
    // those declared on base classes too.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static MethodInfo Find(Type type, string name, int argc)
        {
            (Type, string, int) key = (type, name, argc);
            if (s_cache.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_cache[key] = found;
            return found;
        }

        internal static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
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

        // Calls a parameterless message if the script has one.
        internal static object Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            return m == null ? null : Invoke(target, m, null);
        }

        // Calls a one-argument message (or its parameterless form) if the script has one.
        internal static object Call(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, 1);
            if (m != null && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
            {
                return Invoke(target, m, new[] { arg });
            }
            return Call(target, name);
        }

        internal static bool Has(MonoBehaviour target, string name)
        {
            return Find(target.GetType(), name, 0) != null || Find(target.GetType(), name, 1) != null;
        }

        // SendMessage: every script of an active object (disabled scripts too, as Unity).
        internal static bool Send(GameObject go, string name, object arg)
        {
            if (go.m_destroyed || !go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_destroyed && Has(mb, name))
                {
                    received = true;
                    Call(mb, name, arg);
                }
            }
            return received;
        }

        internal static bool SendTree(GameObject go, string name, object arg)
        {
            bool received = Send(go, name, arg);
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (SendTree(child.m_gameObject, name, arg))
                {
                    received = true;
                }
            }
            return received;
        }
    }
}
