/*
 * Copies a component's saved fields into a name-to-value dictionary and back onto an object. A
 * live component goes in through the first constructor, and PopulateSerializableDictionary reads
 * its fields. GetObjectData then writes the type name and that dictionary. When loading, the
 * deserializing constructor resolves the type with FindType and keeps the dictionary, with no
 * target. ApplyProperties later turns each stored value into its field's type with ConvertValue
 * and sets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// Saves a component as its type name plus a dictionary of its serialized fields (public
    /// fields and [SerializeField] ones, as Unity saves them; [NonSerialized], [TA_JsonIgnore] and
    /// references to engine objects are left out). Json.NET writes it through ISerializable as
    /// {"type": "Namespace.Type, Assembly", "reflectedProperties": {...}}.
    /// </summary>
    [Serializable]
    public class TA_SerializableObject<T> : TA_ISerializable, ISerializable
    {
        protected T target;

        public Type type { get; protected set; }

        public Dictionary<string, object> reflectedProperties { get; set; }

        public TA_SerializableObject(T obj)
        {
            target = obj;
            // The runtime type is used, so a subclass component saves its own fields; a null obj
            // falls back to T.
            type = obj != null ? obj.GetType() : typeof(T);
            reflectedProperties = new Dictionary<string, object>();
        }

        public TA_SerializableObject(SerializationInfo info, StreamingContext context)
        {
            type = FindType(info.GetString("type"));
            // A missing or null dictionary becomes an empty one, so ApplyProperties still runs and
            // simply sets nothing.
            reflectedProperties = (Dictionary<string, object>)info.GetValue("reflectedProperties", typeof(Dictionary<string, object>))
                ?? new Dictionary<string, object>();
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the full name and the assembly's simple name are written, with no version;
            // FindType resolves this form.
            info.AddValue("type", type == null ? null : type.FullName + ", " + type.Assembly.GetName().Name);
            info.AddValue("reflectedProperties", reflectedProperties, typeof(Dictionary<string, object>));
        }

        public virtual Dictionary<string, object> PopulateSerializableDictionary()
        {
            var values = new Dictionary<string, object>();
            if (target != null)
            {
                foreach (FieldInfo field in SerializedFields(type))
                {
                    values[field.Name] = field.GetValue(target);
                }
            }
            // The dictionary is replaced, not merged. On an object built by deserialization the
            // target is null, so this leaves it empty.
            reflectedProperties = values;
            return reflectedProperties;
        }

        public virtual void ApplyProperties(object obj)
        {
            if (obj == null || reflectedProperties == null)
            {
                return;
            }
            // Fields come from obj's own type. Keys with no matching field are ignored, and fields
            // with no key keep their current value.
            foreach (FieldInfo field in SerializedFields(obj.GetType()))
            {
                object value;
                if (reflectedProperties.TryGetValue(field.Name, out value))
                {
                    field.SetValue(obj, ConvertValue(value, field.FieldType));
                }
            }
        }

        /// <summary>
        /// The instance fields Unity would save, declared on the type and its bases below the
        /// engine's own classes.
        /// </summary>
        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // The walk goes up the base types and stops at object or at the first type from the
            // assembly defining UnityEngine.Object, so the engine's own base-class fields are
            // never included.
            for (; t != null && t != typeof(object) && t.Assembly != typeof(UnityEngine.Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    // This skips readonly fields, and private fields without [SerializeField].
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly
                        || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
                        || field.IsDefined(typeof(TA_JsonIgnoreAttribute), true)
                        || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType)
                        || typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    yield return field;
                }
            }
        }

        /// <summary>
        /// Values read back from JSON come as long, double, string or JToken; they are turned into
        /// the field's type.
        /// </summary>
        static object ConvertValue(object value, Type fieldType)
        {
            // For example, JSON gives a long 5 for an int field. It is not already an int, so it
            // reaches Convert.ChangeType and becomes 5 as int.
            if (value == null || fieldType.IsInstanceOfType(value))
            {
                return value;
            }
            if (value is JToken)
            {
                // Nested objects and arrays (such as a vector's x, y, z) are converted by Json.NET
                // into the field's type.
                return ((JToken)value).ToObject(fieldType);
            }
            Type plain = Nullable.GetUnderlyingType(fieldType) ?? fieldType;
            if (plain.IsEnum)
            {
                // Text is parsed by member name; a number maps by value, so 1 read into a TA_Venue
                // field gives Physics.
                return value is string ? Enum.Parse(plain, (string)value) : Enum.ToObject(plain, value);
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(plain))
            {
                // The invariant culture makes "0.5" parse the same on every system locale.
                return Convert.ChangeType(value, plain, System.Globalization.CultureInfo.InvariantCulture);
            }
            return JToken.FromObject(value).ToObject(fieldType);
        }

        /// <summary>
        /// Resolves "Full.Name, Assembly" (or an assembly-qualified name with another version) among
        /// the loaded assemblies.
        /// </summary>
        static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            // The false argument makes a failed lookup return null instead of throwing.
            Type found = Type.GetType(name, false);
            if (found != null)
            {
                return found;
            }
            // For "A.B, Asm, Version=1.0", only "A.B" is kept. The first loaded assembly that
            // defines it wins.
            string fullName = name.Split(',')[0].Trim();
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(fullName, false))
                .FirstOrDefault(t => t != null);
        }
    }
}
