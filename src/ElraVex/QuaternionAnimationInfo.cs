/*
 * Gives the generic AnimationInfo base its Quaternion blend: the constructor forwards every
 * argument unchanged, and Lerp uses Quaternion.Lerp, which clamps t to 0..1 and returns a
 * normalized rotation.
 */
using System;
using UnityEngine;

namespace ElraVex {
    /// <summary>
    /// Quaternion 动画实例
    /// </summary>
    public class QuaternionAnimationInfo : AnimationInfo<System.Object, Quaternion> {
        public QuaternionAnimationInfo(Quaternion from, Quaternion to, float duration, Func<float, float> easingFunction, AnimationCallback<System.Object, Quaternion> callback, System.Object target = null)
            : base(from, to, duration, easingFunction, callback, target){
        }

        protected override Quaternion Lerp(Quaternion from, Quaternion to, float t) {
            return Quaternion.Lerp(from, to, t);
        }
    }
}
