/*
 * Supplies linear Vector3 blending to the generic AnimationInfo base: the constructor forwards
 * every argument unchanged, and Lerp uses Vector3.Lerp, which clamps t to 0..1.
 */
using System;
using UnityEngine;

namespace ElraVex {
    /// <summary>
    /// Vector3 动画实例
    /// </summary>
    public class Vector3AnimationInfo : AnimationInfo<System.Object, Vector3> {
        public Vector3AnimationInfo(Vector3 from, Vector3 to, float duration, Func<float, float> easingFunction, AnimationCallback<System.Object, Vector3> callback, System.Object target = null)
            : base(from, to, duration, easingFunction, callback, target) {
        }

        protected override Vector3 Lerp(Vector3 from, Vector3 to, float t) {
            return Vector3.Lerp(from, to, t);
        }
    }
}
