using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// Json.NET contract rules for project and scene files:
    /// - every ISerializable class is written through GetObjectData and read through its
    ///   (SerializationInfo, StreamingContext) constructor, [Serializable] or not (TA_AssetBundlePath
    ///   is not), as the Json.NET of the Unity days did;
    /// - members marked [TA_JsonIgnore] are left out, and so are references to engine objects,
    ///   which live in the scene, not in the file;
    /// - a class marked [TA_ForceSerialize] is also written with its [SerializeField] private
    ///   fields, as Unity saves it.
    /// </summary>
    public class TA_ContractResolver : DefaultContractResolver
    {
        protected override JsonContract CreateContract(Type objectType)
        {
            JsonContract contract = base.CreateContract(objectType);
            if (contract is JsonObjectContract && !IgnoreSerializableInterface
                && typeof(ISerializable).IsAssignableFrom(objectType))
            {
                return CreateISerializableContract(objectType);
            }
            return contract;
        }

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> members = base.GetSerializableMembers(objectType);
            if (objectType.IsDefined(typeof(TA_ForceSerializeAttribute), true))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                members.AddRange(objectType.GetFields(flags)
                    .Where(f => f.IsDefined(typeof(SerializeField), true) && !members.Contains(f)));
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            if (member.IsDefined(typeof(TA_JsonIgnoreAttribute), true)
                || typeof(UnityEngine.Object).IsAssignableFrom(property.PropertyType))
            {
                property.Ignored = true;
            }
            else if (member is FieldInfo && !((FieldInfo)member).IsPublic)
            {
                property.Readable = true;
                property.Writable = true;
            }
            return property;
        }
    }
}
