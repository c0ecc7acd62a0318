/*
 * Extends GameObject with component helpers. One adds a component whose type comes from a
 * TA_ISerializable and then applies its stored properties. The other returns an existing T or adds
 * one.
 */
using UnityEngine;

namespace ElraVex
{
    public static class TA_ComponentExtension
    {
        //add a TA component
        public static Component AddComponent(this GameObject go, TA_ISerializable component)
        {
            // Non-Component types log an error and return null before the object is changed.
            if (!typeof(Component).IsAssignableFrom(component.type))
            {
                Debug.LogError(component.type + " does not inherit UnityEngine.Component!");
                return null;
            }
            var comp = go.AddComponent(component.type);
            component.ApplyProperties(comp);
            return comp;
        }

        public static T DemandComponent<T>(this GameObject go) where T : UnityEngine.Component
        {
            var comp = go.GetComponent<T>();
            if (comp == null)
            {
                comp = go.AddComponent<T>();
            }
            return comp;
        }
    }
}
