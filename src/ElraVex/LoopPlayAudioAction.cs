/*
 * Repeats one audio clip on the owner's AudioSource for as long as the action runs. OnEnter asks
 * the audio resource manager for the clip, and the callback stores the clip and its length and
 * sets isLoaded. OnUpdate waits for that, then replays the clip whenever its timer has run out and
 * the source is silent. The protected fields let subclasses add a time or count limit.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    /*
     作用：循环播放一段音效
    */

    class LoopPlayAudioAction : TA_ActionBase
    {
        protected float audioDuration;
        protected float currentDuration;
        protected bool isLoaded;
        protected AudioClip audioClip;

        [EvraNor.VMAction.Field("audio", "", "")]
        AudioField audio = new AudioField();

        public LoopPlayAudioAction(string token, TA_Actor actor, string displayName)
            : base(token, actor, displayName)
        {
            
        }

        protected override void OnEnter()
        {
            base.OnEnter();
            
            isLoaded = false;
            // isLoaded is cleared before the request because the callback may arrive later. Audio
            // marked as the user's own is requested as raw data rather than as an AudioClip.
            TA_AudioResourceManager.Instance.LoadAudioClip(audio.audioName,audio.isMyAudio?AssetType.Raw:AssetType.AudioClip,
                (name,clip)=> {
                   
                    isLoaded = true;
                    audioClip = clip;
                    audioDuration = clip.length;
                });

            // Starting at zero lets the first update after loading play the clip at once if the
            // source is idle.
            currentDuration = 0;
        }

        protected override void OnExit()
        {
            owner.audioSource.Stop();
            base.OnExit();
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
                owner.audioSource.PlayOneShot(audioClip);
            }
            return true;
        }
    }
}
