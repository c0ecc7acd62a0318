using System;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// A saved placement: world position, local rotation and local scale, the parts that
    /// Transform.SetTRS(TA_Transform) puts back.
    /// </summary>
    [Serializable]
    public class TA_Transform
    {
        public Vector3 Position;
        public Quaternion Rotation = Quaternion.identity;
        public Vector3 Scale = Vector3.one;

        public TA_Transform()
        {
        }

        public TA_Transform(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            Position = position;
            Rotation = rotation;
            Scale = scale;
        }

        public void SetTRS(Transform transform)
        {
            Position = transform.position;
            Rotation = transform.localRotation;
            Scale = transform.localScale;
        }
    }
}
