/*
 * AudioField stores the audio an action uses and is filled by dropping an audio item from the
 * resource list. IsAccepted checks that the dropped object is a list item whose data is audio, and
 * OnDrop copies its name, raw flag and display key. Content shows the localized name, or the file
 * name when no translation exists. PlayAudioAction runs LoopPlayAudioAction's replay timing
 * alongside its own countdown and stops replaying once that runs out.
 */
using System;
using UnityEngine;
using EvraNor.VMAction;

namespace ElraVex
{
    [Serializable]
    public
        class AudioField : IDropField, ICloneable
    {
        public string audioName;
        public bool isMyAudio;
        public string nameKey = string.Empty;
        public AudioField()
        {
        }

        public bool IsAccepted(object obj)
        {
            TA_ResourceListViewItemComponent comp = (obj as TA_ResourceListViewItemComponent);
            if (comp == null || comp.Data == null || comp.Data.Data == null)
            {
                return false;
            }

            return comp.Data.Data.IsAudio();

        }
        public void OnDrop(object obj)
        {
            if (!IsAccepted(obj))
            {
                return;
            }

            TA_ResourceListViewItemComponent comp = (obj as TA_ResourceListViewItemComponent);
            // Raw assets are later loaded as AssetType.Raw instead of AssetType.AudioClip.
            this.isMyAudio = comp.Data.Data.assetType == AssetType.Raw.ToString();
            audioName = comp.Data.Data.Name;
            nameKey = comp.Data.Data.ShowNameKey;
        }

        public string Content
        {
            get
            {
                string content = string.Empty;
                if (!TA_LocalizationManager.Instance.TryGetString(nameKey,out content))
                {
                    content = audioName;
                }
                return content;
            }
        }


        public object Clone()
        {
            return new AudioField() { isMyAudio = this.isMyAudio, audioName = this.audioName, nameKey = this.nameKey };
        }
    }
    class PlayAudioAction : LoopPlayAudioAction
    {
        [EvraNor.VMAction.Field("duration", "duration", "s")]
        [Limit(0, -1),NoZero]
        float duration = 1f;



        float currentTime;

        public PlayAudioAction(string token, TA_Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }
        protected override void OnEnter()
        {
            base.OnEnter();
            currentTime = duration;
        }

        protected override bool OnUpdate()
        {
            // Until the clip loads, neither timer moves, so duration is counted from loading
            // rather than from entry.
            if (!isLoaded)
            {
                return true;
            }

            currentTime -= Time.deltaTime;
            currentDuration -= Time.deltaTime;

            if (currentDuration <= 0 && !owner.audioSource.isPlaying)
            {
                currentDuration = audioDuration;
                // Example: duration 3 s with a 2 s clip plays at the start and again near 2 s. The
                // action then ends once currentTime drops below zero, just after 3 s.
                if (currentTime >= 0)
                {
                    owner.audioSource.PlayOneShot(audioClip);
                }
            }
            return currentTime >= 0;
        }
    }
}
