/*
 * Chooses the serializer wrapper for an object and holds one shared Json.NET configuration.
 */
using Newtonsoft.Json;

using UnityEngine;

namespace ElraVex
{
    public static class TA_Serialization 
    {
        public static TA_ISerializable CreateSerializableObject<T>(T obj)
        {
            // TA_Actor gets its own serializer; everything else uses the generic wrapper.
            if (obj is TA_Actor)
            {
                return new TA_ActorSerializer(obj as TA_Actor); 
            }
            return new TA_SerializableObject<T>(obj);
        }

        /// <summary>
        /// Skips reference loops instead of throwing, and writes type names for objects so that
        /// polymorphic values can be restored.
        /// </summary>
        public static readonly JsonSerializerSettings ConverterSettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ContractResolver = new TA_ContractResolver(),
            TypeNameHandling = TypeNameHandling.Objects
        };

        public static readonly JsonSerializer Serializer = JsonSerializer.Create(ConverterSettings);
    }

}
