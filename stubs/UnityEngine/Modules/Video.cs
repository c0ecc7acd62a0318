// Stand-in for UnityEngine.Video (engine not available here): nothing is decoded or shown.
using UnityEngine;

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1
    }

    /// <summary>
    /// Prepare (or Play when not prepared) raises prepareCompleted on the next frame; Stop and a new
    /// url or source drop the prepared content, as Unity.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private string m_Url;
        private VideoSource m_Source;
        private bool preparing;

        public event EventHandler prepareCompleted;

        public VideoSource source
        {
            get { return m_Source; }
            set
            {
                m_Source = value;
                isPrepared = false;
            }
        }

        public string url
        {
            get { return m_Url; }
            set
            {
                m_Url = value;
                isPrepared = false;
            }
        }

        /// <summary>The player's render target (set up with the player in the scene).</summary>
        public RenderTexture targetTexture { get; set; } = new RenderTexture();

        public bool isPrepared { get; private set; }

        public void Prepare()
        {
            if (isPrepared || preparing)
            {
                return;
            }
            preparing = true;
            EngineLoop.Post(() =>
            {
                preparing = false;
                if (this != null)
                {
                    isPrepared = true;
                    prepareCompleted?.Invoke(this);
                }
            });
        }

        public void Play()
        {
            Prepare();
        }

        public void Stop()
        {
            isPrepared = false;
        }
    }
}
