/*
 * Converts Unity Vector2, Vector3, Vector4 and Quaternion values for Json.NET. Each value is
 * written as an object with a $type entry holding the assembly-qualified type name and one numeric
 * property per component. ReadJson picks the constructor from the requested objectType, not from
 * the stored $type. CanConvert restricts the converter to these four struct types.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;
using System.Linq;
using UnityEngine;

namespace ElraVex
{
    public class TA_VectorConverter : JsonConverter
    {
        public TA_VectorConverter() : base()
        {

        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            JObject jo = new JObject();
            // $type is written first, so every output object carries its type name, but ReadJson
            // never reads it back.
            jo.Add("$type", value.GetType().AssemblyQualifiedName);
            // A value of none of the four types gets only the $type entry.
            if (value is Vector2)
            {
                jo.Add("x", ((Vector2)value).x);
                jo.Add("y", ((Vector2)value).y);
            }
            else if (value is Vector3)
            {
                jo.Add("x", ((Vector3)value).x);
                jo.Add("y", ((Vector3)value).y);
                jo.Add("z", ((Vector3)value).z);
            }
            else if (value is Vector4)
            {
                jo.Add("x", ((Vector4)value).x);
                jo.Add("y", ((Vector4)value).y);
                jo.Add("z", ((Vector4)value).z);
                jo.Add("w", ((Vector4)value).w);
            }
            else if (value is Quaternion)
            {
                jo.Add("x", ((Quaternion)value).x);
                jo.Add("y", ((Quaternion)value).y);
                jo.Add("z", ((Quaternion)value).z);
                jo.Add("w", ((Quaternion)value).w);
            }

            // Passing the serializer's converters lets any converter that handles the component
            // values apply while writing.
            jo.WriteTo(writer, serializer.Converters.ToArray());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Each component is looked up by name and cast to float; a missing name gives a null
            // token, and the cast then throws.
            JObject jo = JObject.Load(reader);
            if (objectType == typeof(Vector2))
            {
                return new Vector2((float)jo.GetValue("x"), (float)jo.GetValue("y"));
            }

            if (objectType == typeof(Vector3))
            {
                return new Vector3((float)jo.GetValue("x"), (float)jo.GetValue("y"), (float)jo.GetValue("z"));
            }

            if (objectType == typeof(Vector4))
            {
                return new Vector4((float)jo.GetValue("x"), (float)jo.GetValue("y"), (float)jo.GetValue("z"), (float)jo.GetValue("w"));
            }

            if (objectType == typeof(Quaternion))
            {
                return new Quaternion((float)jo.GetValue("x"), (float)jo.GetValue("y"), (float)jo.GetValue("z"), (float)jo.GetValue("w"));
            }

            // Any other requested type yields a zero Vector3 rather than an error.
            return new Vector3(0, 0, 0);
        }

        public override bool CanConvert(Type objectType)
        {
            // IsAssignableFrom on a struct matches only that exact type.
            return typeof(Vector2).IsAssignableFrom(objectType) ||
                typeof(Vector3).IsAssignableFrom(objectType) ||
                typeof(Vector4).IsAssignableFrom(objectType) ||
                typeof(Quaternion).IsAssignableFrom(objectType);
        }
    }
}
