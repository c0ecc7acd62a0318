/*
 * Supplies spherical Vector3 blending to the AnimationInfo base: arguments are forwarded
 * unchanged, and Vector3.Slerp treats from and to as directions, turning between them while
 * interpolating their lengths linearly.
 */
using System;
using UnityEngine;

namespace ElraVex {
    /// <summary>
    /// Vector3 动画实例
    /// </summary>
    public class Vector3SlerpAnimationInfo : AnimationInfo<System.Object, Vector3> {
        public Vector3SlerpAnimationInfo(Vector3 from, Vector3 to, float duration, Func<float, float> easingFunction, AnimationCallback<System.Object, Vector3> callback, System.Object target = null)
            : base(from, to, duration, easingFunction, callback, target) {
        }

        protected override Vector3 Lerp(Vector3 from, Vector3 to, float t) {
            return Vector3.Slerp(from, to, t);
        }
    }
}
