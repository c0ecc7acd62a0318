// Stand-in for DOTween's tween core (Tween, Tweener, callbacks, settings), run on the engine's player loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// A running animation. The player loop advances every live tween once a frame by
    /// Time.deltaTime: OnStart fires on the first step, OnUpdate on every step and OnComplete when
    /// the end is reached. A tween whose target is a destroyed engine object is killed.
    /// </summary>
    public abstract class Tween
    {
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onRewind;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true;
        internal float delay;

        const float Tolerance = 1e-5f;

        readonly object target;
        readonly float duration;
        float elapsed;
        bool started;
        bool backwards;
        bool playing = true;
        bool killed;

        protected Tween(object target, float duration)
        {
            this.target = target;
            this.duration = Mathf.Max(0f, duration);
            TweenRunner.Add(this);
        }

        internal bool IsActive()
        {
            return !killed;
        }

        /// <summary>Stops the tween; with complete it first jumps to the end and fires OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete)
            {
                if (!started)
                {
                    Startup();
                }
                elapsed = duration;
                Apply(Easing.Evaluate(ease, 1f));
                killed = true;
                onComplete?.Invoke();
            }
            killed = true;
        }

        internal void PlayForward()
        {
            backwards = false;
            playing = true;
        }

        internal void PlayBackwards()
        {
            backwards = true;
            playing = true;
        }

        /// <summary>Captures the start value; called once, on the first step.</summary>
        protected abstract void Startup();

        /// <summary>Applies the eased progress (0 at the start value, 1 at the end value).</summary>
        protected abstract void Apply(float easedProgress);

        /// <summary>One frame; returns false once the tween is dead.</summary>
        internal bool Step(float deltaTime)
        {
            if (killed)
            {
                return false;
            }
            if (target is UnityEngine.Object engineObject && engineObject == null)
            {
                killed = true;
                return false;
            }
            if (!playing)
            {
                return true;
            }
            if (!started && delay > 0f)
            {
                delay -= deltaTime;
                if (delay > 0f)
                {
                    return true;
                }
                deltaTime = -delay;
            }
            if (!started)
            {
                started = true;
                Startup();
                onStart?.Invoke();
            }

            elapsed += backwards ? -deltaTime : deltaTime;
            // The tolerance absorbs float rounding of summed frame steps (50 x 0.02 s is 1 s).
            bool reachedEnd = !backwards && elapsed >= duration - Tolerance;
            bool reachedStart = backwards && elapsed <= Tolerance;
            if (reachedEnd)
            {
                elapsed = duration;
            }
            else if (reachedStart)
            {
                elapsed = 0f;
            }
            elapsed = Mathf.Clamp(elapsed, 0f, duration);
            float progress = duration > 0f ? elapsed / duration : (backwards ? 0f : 1f);
            Apply(Easing.Evaluate(ease, progress));
            onUpdate?.Invoke();

            if (reachedEnd || reachedStart)
            {
                playing = false;
                if (reachedEnd && autoKill)
                {
                    killed = true;
                }
                if (reachedEnd)
                {
                    onComplete?.Invoke();
                }
                else
                {
                    onRewind?.Invoke();
                }
            }
            return !killed;
        }
    }

    /// <summary>A tween that drives one value between its start (read at startup) and an end value.</summary>
    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply) : base(target, duration)
        {
            this.startup = startup;
            this.apply = apply;
        }

        protected override void Startup()
        {
            startup();
        }

        protected override void Apply(float easedProgress)
        {
            apply(easedProgress);
        }
    }

    /// <summary>Settings and callbacks chained on a tween, as DOTween's fluent API.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    /// <summary>Advances the live tweens from the player loop (EngineLoop.Updating).</summary>
    static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween tween)
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.Updating += Update;
                EngineLoop.Resetting += tweens.Clear;
            }
            tweens.Add(tween);
        }

        static void Update()
        {
            float deltaTime = Time.deltaTime;
            // Callbacks may start new tweens: those get their first step next frame.
            foreach (var tween in tweens.ToArray())
            {
                bool alive;
                try
                {
                    alive = tween.Step(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    alive = false;
                    tween.Kill();
                }
                if (!alive)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
