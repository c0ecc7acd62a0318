using System;
using System.Collections.Generic;

namespace ElraVex
{
    /// <summary>
    /// A component's saved state in scene data: the component type and its values by name.
    /// </summary>
    public interface TA_ISerializable
    {
        Type type { get; }

        /// <summary>
        /// Reads the values from the live object into the dictionary that is saved.
        /// </summary>
        Dictionary<string, object> PopulateSerializableDictionary();

        /// <summary>
        /// Writes the saved values onto obj (a component of the saved type).
        /// </summary>
        void ApplyProperties(object obj);
    }
}
