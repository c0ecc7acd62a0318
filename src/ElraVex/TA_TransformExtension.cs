/*
 * Copies a TA_Transform onto a Unity Transform: position is set in world space, rotation and scale
 * in local space.
 */
using UnityEngine;

namespace ElraVex
{
    //transform extension
    public static class TA_TransformExtension
    {
        public static void SetTRS(this Transform transform, TA_Transform taTransform)
        {
            transform.position = taTransform.Position;
            transform.localRotation = taTransform.Rotation;
            transform.localScale = taTransform.Scale;
        }
    }
}
