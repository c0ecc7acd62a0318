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
        public float Elapsed;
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

        /// <summary>
        /// Advances by deltaTime, reports the new value to Callback and returns true once the
        /// animation has ended.
        /// </summary>
        public bool Update(float deltaTime)
        {
            Elapsed += deltaTime;
            float progress = Duration <= 0f ? 1f : Math.Min(Elapsed / Duration, 1f);
            bool completed = progress >= 1f;
            float t = EasingFunction != null ? EasingFunction(progress) : progress;
            if (Callback != null)
            {
                Callback(Target, Lerp(From, To, t), t, completed);
            }
            return completed;
        }

        protected abstract TValue Lerp(TValue from, TValue to, float t);
    }
}
