using System;

namespace ElraVex
{
    /// <summary>
    /// Receives each step of an animation: the target, the value for this step, the eased
    /// progress and whether the animation has ended.
    /// </summary>
    public delegate void AnimationCallback<TTarget, TValue>(TTarget target, TValue value, float t, bool completed)
        where TTarget : class;

    /// <summary>
    /// An animation of one value from From to To over Duration seconds; subclasses say how two
    /// values are blended.
    /// </summary>
    public abstract class AnimationInfo<TTarget, TValue>
        where TTarget : class
    {
        public TValue From;
        public TValue To;
        public float Duration;
        public Func<float, float> EasingFunction;
        public AnimationCallback<TTarget, TValue> Callback;
        public TTarget Target;

        protected AnimationInfo(TValue from, TValue to, float duration, Func<float, float> easingFunction, AnimationCallback<TTarget, TValue> callback, TTarget target = null)
        {
            From = from;
            To = to;
            Duration = duration;
            EasingFunction = easingFunction;
            Callback = callback;
            Target = target;
        }

        protected abstract TValue Lerp(TValue from, TValue to, float t);
    }
}
