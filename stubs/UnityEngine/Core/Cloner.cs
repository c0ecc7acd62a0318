// Stand-in for the engine's Object.Instantiate copying (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Copies an object tree the way Unity's serializer would: scripts of the program keep the
    // fields Unity serializes (public or [SerializeField], of serializable types); engine and
    // plug-in stand-ins keep all their fields (their state is "native"). References to objects
    // inside the copied tree point to the copies; arrays, lists and serializable data objects
    // are new containers.
    internal sealed class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Assembly, bool> s_engineAsm = new Dictionary<Assembly, bool>();
        const int MaxDepth = 16;

        readonly Dictionary<object, object> m_map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        readonly List<(Object, Object)> m_pairs = new List<(Object, Object)>();

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcRoot = original as GameObject ?? (original as Component)?.m_gameObject;
            if (srcRoot == null)
            {
                Object copy = (Object)CreateObject(original.GetType());
                new Cloner().CopyFields(original, copy, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Cloner cloner = new Cloner();
            GameObject root = cloner.CloneTree(srcRoot, null);
            foreach ((Object src, Object dst) in cloner.m_pairs)
            {
                cloner.CopyFields(src, dst, 0);
                if (src is Behaviour b)
                {
                    ((Behaviour)dst).m_enabled = b.m_enabled;
                }
            }
            root.name = srcRoot.name + "(Clone)";
            Transform t = root.m_transform;
            Transform srcT = srcRoot.m_transform;
            if (parent != null)
            {
                if (worldStays)
                {
                    t.m_localPosition = srcT.position;
                    t.m_localRotation = srcT.rotation;
                    t.m_localScale = srcT.lossyScale;
                }
                t.SetParent(parent, worldStays);
            }
            else if (!hasPose)
            {
                t.m_localPosition = srcT.position;
                t.m_localRotation = srcT.rotation;
            }
            if (hasPose)
            {
                t.position = pos;
                t.rotation = rot;
            }
            Lifecycle.RefreshTree(root);
            return (Object)cloner.m_map[original];
        }

        GameObject CloneTree(GameObject src, Transform parent)
        {
            Transform srcT = src.m_transform;
            Transform t = (Transform)CreateObject(srcT.GetType());
            GameObject go = new GameObject(src.name, t);
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_activeSelf = src.m_activeSelf;
            t.m_localPosition = srcT.m_localPosition;
            t.m_localRotation = srcT.m_localRotation;
            t.m_localScale = srcT.m_localScale;
            if (parent != null)
            {
                Transform.s_roots.Remove(t);
                t.m_parent = parent;
                parent.m_children.Add(t);
            }
            m_map[src] = go;
            m_map[srcT] = t;
            m_pairs.Add((srcT, t));
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component copy = (Component)CreateObject(c.GetType());
                go.Attach(copy);
                m_map[c] = copy;
                m_pairs.Add((c, copy));
            }
            foreach (Transform child in srcT.m_children)
            {
                CloneTree(child.m_gameObject, t);
            }
            return go;
        }

        internal static object CreateObject(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        static bool IsEngineAssembly(Assembly a)
        {
            if (!s_engineAsm.TryGetValue(a, out bool engine))
            {
                engine = a == typeof(Object).Assembly || a.GetName().Name == "Plugins";
                s_engineAsm[a] = engine;
            }
            return engine;
        }

        // The engine classes whose own state the copy sets up itself.
        static bool IsBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ValueType);
        }

        static FieldInfo[] Fields(Type t)
        {
            if (!s_fields.TryGetValue(t, out FieldInfo[] fields))
            {
                fields = t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                s_fields[t] = fields;
            }
            return fields;
        }

        void CopyFields(object src, object dst, int depth)
        {
            for (Type t = src.GetType(); t != null && !IsBase(t); t = t.BaseType)
            {
                bool engine = IsEngineAssembly(t.Assembly);
                foreach (FieldInfo f in Fields(t))
                {
                    if (engine || IsSerializedField(f))
                    {
                        f.SetValue(dst, CloneValue(f.GetValue(src), engine, depth));
                    }
                }
            }
        }

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0)
            {
                return false;
            }
            if (!f.IsPublic)
            {
                bool marked = false;
                foreach (CustomAttributeData a in f.CustomAttributes)
                {
                    if (a.AttributeType.Name == "SerializeField")
                    {
                        marked = true;
                        break;
                    }
                }
                if (!marked)
                {
                    return false;
                }
            }
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsSerializableType(Type t, bool allowContainer)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowContainer && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            }
            if (IsList(t))
            {
                return allowContainer && IsSerializableType(t.GetGenericArguments()[0], false);
            }
            return IsDataType(t);
        }

        // Classes and structs copied by value: engine ones, and [Serializable] ones of the program.
        static bool IsDataType(Type t)
        {
            if (t.IsInterface || t.IsAbstract || t == typeof(object) || typeof(Delegate).IsAssignableFrom(t) || t.IsPointer)
            {
                return false;
            }
            if (IsEngineAssembly(t.Assembly))
            {
                return true;
            }
            if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && (t.Namespace.StartsWith("System") || t.Namespace.StartsWith("Microsoft") || t.Namespace.StartsWith("Newtonsoft"))))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        object CloneValue(object value, bool engine, int depth)
        {
            // A null data object stays null here, while Unity's serializer gives a null field of a
            // custom serializable class a new default instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return m_map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate)
            {
                return value;
            }
            // One data object reached through two fields becomes one shared copy here; Unity's
            // serializer stores such objects inline, so each field would get its own copy.
            if (!t.IsValueType && m_map.TryGetValue(value, out object seen))
            {
                return seen;
            }
            // Unity's serializer nests data objects at most ten levels deep; this stub copies to
            // sixteen levels and then returns the original object, shared with the source.
            if (depth > MaxDepth)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                m_map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), engine, depth + 1), i);
                }
                return copy;
            }
            if (IsList(t))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t, list.Count);
                m_map[value] = copy;
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, engine, depth + 1));
                }
                return copy;
            }
            if (value is IDictionary dict && engine && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                m_map[value] = copy;
                foreach (DictionaryEntry entry in dict)
                {
                    copy[entry.Key] = CloneValue(entry.Value, engine, depth + 1);
                }
                return copy;
            }
            if (!IsDataType(t) || (t.IsValueType && IsEngineAssembly(t.Assembly)))
            {
                return value;
            }
            object clone = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : CreateObject(t);
            if (!t.IsValueType)
            {
                m_map[value] = clone;
            }
            CopyFields(value, clone, depth + 1);
            return clone;
        }
    }
}
