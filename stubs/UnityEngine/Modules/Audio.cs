// Stand-in for UnityEngine's audio module (engine not available here): nothing is heard, sources play for their clip's length in unscaled game time.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }

    public enum AudioDataLoadState
    {
        Unloaded = 0,
        Loading = 1,
        Loaded = 2,
        Failed = 3
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds: read from WAV data, one second for other clips.</summary>
        public float length { get; private set; } = 1f;

        public AudioDataLoadState loadState
        {
            get { return AudioDataLoadState.Loaded; }
        }

        /// <summary>A clip for file data: the length of a RIFF/WAVE file is read from its header.</summary>
        internal static AudioClip FromData(string name, byte[] data)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            if (data != null && data.Length >= 12 && Tag(data, 0) == "RIFF" && Tag(data, 8) == "WAVE")
            {
                int byteRate = 0;
                for (int at = 12; at + 8 <= data.Length;)
                {
                    int size = BitConverter.ToInt32(data, at + 4);
                    if (Tag(data, at) == "fmt " && at + 16 <= data.Length)
                    {
                        byteRate = BitConverter.ToInt32(data, at + 16);
                    }
                    else if (Tag(data, at) == "data" && byteRate > 0)
                    {
                        clip.length = (float)Math.Min(size, data.Length - at - 8) / byteRate;
                        break;
                    }
                    at += 8 + size + (size & 1);
                }
            }
            return clip;
        }

        private static string Tag(byte[] data, int at)
        {
            return System.Text.Encoding.ASCII.GetString(data, at, 4);
        }
    }

    public class AudioListener : Behaviour
    {
    }

    /// <summary>
    /// Play/Pause/Stop keep the playing state and position: a source plays until its clip's length has
    /// passed unless it loops; Play after Pause resumes. isPlaying also covers PlayOneShot sounds.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;
        private float position; // seconds played before resumedAt
        private float resumedAt;
        private float oneShotLeft; // seconds of one-shot sound still to play after resumedAt

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public float spatialBlend { get; set; }

        public AudioRolloffMode rolloffMode { get; set; }

        public float minDistance { get; set; } = 1f;

        public float maxDistance { get; set; } = 500f;

        public bool isPlaying
        {
            get
            {
                if (paused)
                {
                    return false;
                }
                float since = Time.unscaledTime - resumedAt;
                return since < oneShotLeft || (playing && clip != null && (loop || position + since < clip.length));
            }
        }

        public void Play()
        {
            if (!paused)
            {
                position = 0f;
                oneShotLeft = 0f;
            }
            playing = clip != null;
            Resume();
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }
            if (paused)
            {
                Resume();
            }
            float since = Time.unscaledTime - resumedAt;
            oneShotLeft = since + Mathf.Max(oneShotLeft - since, clip.length);
        }

        /// <summary>Only a playing source is paused; Play or PlayOneShot go on from there.</summary>
        public void Pause()
        {
            if (isPlaying)
            {
                float since = Time.unscaledTime - resumedAt;
                position += since;
                oneShotLeft = Mathf.Max(0f, oneShotLeft - since);
                paused = true;
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            position = 0f;
            oneShotLeft = 0f;
        }

        private void Resume()
        {
            paused = false;
            resumedAt = Time.unscaledTime;
        }
    }
}
