// Stand-in for UnityEngine's animation module (engine not available here): clips play for their length in game time, nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>Seconds; placeholder clips last one second.</summary>
        public float length { get; set; } = 1f;

        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public string name { get; set; }

        public AnimationClip clip { get; private set; }
    }

    /// <summary>
    /// Legacy animation: Play/CrossFade start a named state at once; it plays until its clip's length
    /// has passed, or for ever when the clip loops (Loop, PingPong, ClampForever).
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> states = new List<AnimationState>();
        private AnimationState playing;
        private float startedAt;

        public AnimationClip clip { get; set; }

        /// <summary>Kept only: clips are never started automatically here.</summary>
        public bool playAutomatically { get; set; } = true;

        public bool isPlaying
        {
            get { return playing != null && IsRunning(playing); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = Find(name);
            return state != null ? state.clip : null;
        }

        public int GetClipCount()
        {
            return states.Count;
        }

        /// <summary>Plays the default clip; false when there is none.</summary>
        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            return Play(states.Exists(s => s.name == clip.name) ? clip.name : AddDefault());
        }

        /// <summary>False, and nothing plays, for a name the component does not have.</summary>
        public bool Play(string animation)
        {
            AnimationState state = Find(animation);
            if (state == null)
            {
                return false;
            }
            playing = state;
            startedAt = Time.time;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public bool IsPlaying(string name)
        {
            return playing != null && playing.name == name && IsRunning(playing);
        }

        public IEnumerator GetEnumerator()
        {
            return states.GetEnumerator();
        }

        private AnimationState Find(string name)
        {
            return states.Find(s => s.name == name);
        }

        private string AddDefault()
        {
            AddClip(clip, clip.name);
            return clip.name;
        }

        private bool IsRunning(AnimationState state)
        {
            WrapMode mode = state.clip.wrapMode;
            return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever
                || Time.time - startedAt < state.clip.length;
        }
    }

    /// <summary>Mecanim animator: a plain stand-in (states are not simulated).</summary>
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        public void Play(string stateName)
        {
        }
    }
}
