/*
 * A marker attribute that carries no data and may be placed on any kind of target, more than once.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using UnityEngine;

namespace ElraVex
{
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true)]
    public class TA_JsonIgnoreAttribute : System.Attribute
    {
        public TA_JsonIgnoreAttribute()
        { }
    }

}
