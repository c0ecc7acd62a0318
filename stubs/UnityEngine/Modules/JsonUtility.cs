// Stand-in for UnityEngine's JsonUtility (engine not available here), on Newtonsoft.Json with Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Unity's rules: only fields (public, or private with [SerializeField]; not static, readonly or
    /// [NonSerialized]) of serializable types, under their own names (Newtonsoft attributes, global
    /// settings and ISerializable are ignored); enums as numbers; after reading, nested [Serializable]
    /// objects are always there (created when absent or null) and null lists/arrays are empty.
    /// </summary>
    public static class JsonUtility
    {
        private const int MaxDepth = 10; // Unity's serialization depth limit

        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None
        });

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            StringWriter writer = new StringWriter();
            // Newtonsoft writes a null nested [Serializable] object, list or array field as null.
            // Unity's serializer writes a default-filled object or an empty array in its place, so
            // output for such fields differs from Unity's.
            Serializer.Serialize(writer, obj);
            return writer.ToString();
        }

        /// <summary>ArgumentException for text that is not a JSON object, as Unity.</summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                throw new ArgumentException("JSON parse error: The document is empty.");
            }
            JToken token;
            try
            {
                JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
                token = JToken.ReadFrom(reader);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            if (!(token is JObject))
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            // Unity's FromJson throws an ArgumentException when T derives from MonoBehaviour or
            // ScriptableObject. This stub has no such check and lets Newtonsoft build the object.
            object result = token.ToObject(typeof(T), Serializer);
            Fill(result, 0);
            return (T)result;
        }

        private static void Fill(object target, int depth)
        {
            if (target == null || depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type type = f.FieldType;
                object value = f.GetValue(target);
                if (value == null && (type.IsArray || IsList(type) || IsNestedClass(type)))
                {
                    value = type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Create(type);
                    f.SetValue(target, value);
                }
                if (IsNestedClass(type))
                {
                    Fill(value, depth + 1);
                }
                else if (value is IList list)
                {
                    foreach (object item in list)
                    {
                        if (item != null && IsNestedClass(item.GetType()))
                        {
                            Fill(item, depth + 1);
                        }
                    }
                }
            }
        }

        private static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>The fields Unity serializes, base classes' first.</summary>
        private static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            if (type.BaseType != null && type.BaseType != typeof(object))
            {
                fields.AddRange(Fields(type.BaseType));
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool visible = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                if (visible && !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType))
                {
                    fields.Add(f);
                }
            }
            return fields;
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsElement(type.GetElementType());
            }
            return IsList(type) ? IsElement(type.GetGenericArguments()[0]) : IsElement(type);
        }

        private static bool IsElement(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || IsNestedClass(type)
                || (type.IsValueType && type.IsSerializable && type.Namespace == "UnityEngine");
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>A [Serializable] class or struct of the program's own (not an engine object, not System's).</summary>
        private static bool IsNestedClass(Type type)
        {
            return type.IsSerializable && !type.IsAbstract && !type.IsPrimitive && !type.IsEnum && !type.IsArray
                && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System", StringComparison.Ordinal))
                && (!type.IsValueType || type.Namespace != "UnityEngine");
        }

        private sealed class FieldResolver : DefaultContractResolver
        {
            public FieldResolver()
            {
                IgnoreSerializableInterface = true;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                JsonContract contract = IsNestedClass(objectType) || (objectType.IsValueType && objectType.Namespace == "UnityEngine" && !objectType.IsPrimitive && !objectType.IsEnum)
                    ? CreateObjectContract(objectType)
                    : base.CreateContract(objectType);
                contract.Converter = null;
                if (contract is JsonObjectContract objectContract && !objectType.IsValueType
                    && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    objectContract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                }
                return contract;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Fields(objectType).ConvertAll(f => (MemberInfo)f);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, MemberSerialization.Fields);
                property.PropertyName = member.Name;
                property.Ignored = false;
                property.Readable = true;
                property.Writable = true;
                property.Converter = null;
                property.Required = Required.Default;
                property.NullValueHandling = null;
                property.DefaultValueHandling = null;
                property.TypeNameHandling = null;
                property.ItemConverter = null;
                return property;
            }
        }
    }
}
