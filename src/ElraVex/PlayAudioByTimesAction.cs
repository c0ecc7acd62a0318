/*
 * Plays the clip a set number of times, reusing LoopPlayAudioAction's loading and its rule of
 * replaying only when the timer is out and the source is silent.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    class PlayAudioByTimesAction : LoopPlayAudioAction
    {
        [EvraNor.VMAction.Field("times")]
        [Limit(1, 10)]
        int times = 1;

        int countdown = 1;

        public PlayAudioByTimesAction(string token, TA_Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }
        protected override void OnEnter()
        {
            base.OnEnter();
            countdown = times;
        }

        protected override bool OnUpdate()
        {
            if (!isLoaded)
            {
                return true;
            }

            currentDuration -= Time.deltaTime;

            if (currentDuration <= 0 && !owner.audioSource.isPlaying)
            {
                currentDuration = audioDuration;

                // Example: times 2 plays at countdown 1 and 0. The next trigger takes the count to
                // -1, plays nothing and ends the action after the last clip has finished.
                countdown--;
                if (countdown >= 0)
                {
                    owner.audioSource.PlayOneShot(audioClip);
                }
            }
            return countdown >= 0;
        }
    }
}
