/*
 * Central audio service built as a lazily created singleton that is not a component, so its Update
 * must be called by some other code each frame. Background music uses one AudioSource per clip
 * name, kept in a dictionary and parented to the listener. One-shot sounds take sources from an
 * idle list and sit in the active list while playing, and Update moves finished ones back to the
 * idle list. The play and stop paths call CheckListen first so that a listener object exists
 * before anything is parented to it. The Music and Audio switches gate playback, and ClearUp drops
 * all references so the next Inst access builds a fresh manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CAudioManager
{
    private static CAudioManager m_Instance = null;

    /// <summary>
    /// Listener that music sources hang under; CheckListen creates it on demand and SetFollower can
    /// reparent it.
    /// </summary>
    public AudioListener m_objAudioListener;

    public float fVolume = 1.0f;

    public bool bOpenMusic = true;

    public bool bOpenSound = true;

    /// <summary>
    /// Keyed by clip name, so two clips with the same name share one source, and that source's clip
    /// is replaced on each lookup.
    /// </summary>
    public Dictionary<string, AudioSource> m_dicMusicSource = new Dictionary<string, AudioSource>();

    /// <summary>
    /// Stopped sources ready for reuse; each keeps whatever parent it was given when it was
    /// created.
    /// </summary>
    public List<AudioSource> m_listIdleSoundSources = new List<AudioSource>();

    public List<AudioSource> m_listActiveSoundSources = new List<AudioSource>();

    private CAudioManager() { }

    public static CAudioManager Inst
    {
        get
        {
			if (m_Instance == null)
                m_Instance = new CAudioManager();

            return m_Instance;
        }
    }

    /// <summary>
    /// Recycles finished one-shot sources: each entry that is not playing is deactivated and moved
    /// to the idle list. The index only advances past a playing source, because RemoveAt shifts the
    /// next entry into the current slot. For example, with [A playing, B done, C done], A is
    /// skipped at 0, B is removed at 1, then C lands at 1 and is removed.
    /// </summary>
    public void Update()
    {
        if (m_listActiveSoundSources.Count > 0)
        {
            int nIndex = 0;
            while (nIndex < m_listActiveSoundSources.Count)
            {
                if (m_listActiveSoundSources[nIndex].isPlaying == true)
                {
                    ++nIndex;
                    continue;
                }

                m_listActiveSoundSources[nIndex].gameObject.SetActive(false);
                m_listIdleSoundSources.Add(m_listActiveSoundSources[nIndex]);
                m_listActiveSoundSources.RemoveAt(nIndex);		
            }
        }
    }

    public bool Music
    {
        get { return bOpenMusic; }
        // Pausing keeps each music source's clip and settings, so turning music back on can call
        // Play on all of them; assigning the current value again does nothing.
        set
        {
            if (bOpenMusic == value)
                return;

            bOpenMusic = value;
            if (!bOpenMusic)
            {
                foreach (AudioSource audio in m_dicMusicSource.Values)
                {
                    audio.Pause();
                }
            }
            else {
                foreach (AudioSource audio in m_dicMusicSource.Values)
                {
                    audio.Play();
                }
            }
        }
    }

    public bool Audio
    {
        get { return bOpenSound; }
        set
        {
            if (bOpenSound == value)
                return;

            bOpenSound = value;
            // Turning sounds off stops the active sources but leaves them in the active list; the
            // next Update sees that they are not playing and moves them to the idle list. Turning
            // sounds back on only affects later PlaySound calls.
            if (!bOpenSound)
            {
                foreach (AudioSource audio in m_listActiveSoundSources)
                {
                    audio.Stop();
                }
            }
        }
    }

    public AudioSource PlayMusic(AudioClip pMusic, float voluem = 1f, bool bLoop = true)
    {
        CheckListen();
        AudioSource pAudioSource = GetMusicAudioSource(pMusic);
        //播放旧的音乐
        if (pAudioSource != null)
        {
            pAudioSource.loop = bLoop;
            pAudioSource.volume = voluem;
            // With music switched off, the source is still set up and left paused, so a later
            // Music = true starts it.
            if (bOpenMusic == true)
                pAudioSource.Play();
            else
                pAudioSource.Pause();
        }

        return pAudioSource;
    }

    public AudioSource PlayMusic(CAudioSlottInfo pMusic, bool bLoop = true)
    {
        CheckListen();

        return PlayMusic(pMusic.pClip, pMusic.fVolum, bLoop);
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopMusic(AudioClip pMusic)
    {
        CheckListen();

        AudioSource pAudioSource = GetMusicAudioSource(pMusic);
        if (pAudioSource)
        {
            pAudioSource.Stop();
        }
    }

    public void StopAllMusic()
    {
        CheckListen();
        foreach (AudioSource source in m_dicMusicSource.Values)
        {
            if (source != null)
            {
                source.Stop();
            }
        }
    }

    public AudioSource Play2DSound(AudioClip pSound, bool bSub = false, float voluem = 1f)
    {
        CheckListen();

        // Places the sound at the listener with a blend of 0, which makes it fully 2D, so the 10
        // to 100 range has no audible effect here.
        return PlaySound(pSound, m_objAudioListener.transform.position, new Vector2(10, 100), bSub, 0.0f, voluem);
    }

    public AudioSource PlaySound(AudioClip pSound, Vector3 vPos, Vector2 vRange, bool bSub, float fBlend, float voluem = 1.0f)
    {
        CheckListen();
        // With sounds off, nothing is taken from the pool and the caller gets null.
        if (bOpenSound == true)
        {
            AudioSource pSource = GetIdleSoundSource(pSound, vPos, bSub);

            // Pooled sources were deactivated by Update, so they must be reactivated before they
            // play.
            pSource.gameObject.SetActive(true);

            // vRange.x is the minimum and vRange.y the maximum rolloff distance; this overrides
            // the 4.0 that is set when a source is first created.
            pSource.minDistance = vRange.x;
            pSource.maxDistance = vRange.y;
            pSource.loop = false;
            pSource.volume = voluem;
            pSource.spatialBlend = fBlend;
            pSource.Play();

            m_listActiveSoundSources.Add(pSource);

            return pSource;
        }

        return null;
    }

    public AudioSource Play3DSound(CAudioSlottInfo pSound, Vector3 vPos, bool bSub)
    {
        if (pSound != null)
            return PlaySound(pSound.pClip, vPos, pSound.vClipRange, bSub, pSound.fBlend, pSound.fVolum);
        return null;
    }

    public AudioSource Play3DSound(CAudioSlottInfo[] pSounds, Vector3 vPos, bool bSub)
    {
        if (pSounds.Length > 0)
        {
            // The integer overload excludes its upper bound, so the index runs from 0 to Length -
            // 1.
            int RandNum = UnityEngine.Random.Range(0, pSounds.Length);
            return PlaySound(pSounds[RandNum].pClip, vPos, pSounds[RandNum].vClipRange, bSub, pSounds[RandNum].fBlend, pSounds[RandNum].fVolum);
        }
        return null;
    }

    /// <summary>
    /// 检查
    /// </summary>
    public bool CheckListen()
    {
        // Unity's overloaded == also treats a listener whose object was destroyed as null, so in
        // that case a new one is created.
        if (m_objAudioListener == null)
        {
            GameObject pObject = new GameObject("AudioListener");
            m_objAudioListener = pObject.AddComponent<AudioListener>();
        }

        return m_objAudioListener != null;
    }

    /// <summary>
    /// 根据名字获得背景音乐
    /// </summary>
    public AudioSource GetMusicAudioSource(AudioClip clip)
    {
        AudioSource pAudioSource = null;
        //查找
        if (m_dicMusicSource.TryGetValue(clip.name, out pAudioSource) == false)
        {
            //生成新的背景音乐
            GameObject pNewObject = new GameObject("AudioSource_" + clip.name);
            pAudioSource = pNewObject.AddComponent<AudioSource>();
            // New music objects sit at the listener's local origin, so they move with it.
            pNewObject.transform.parent = m_objAudioListener.transform;
            pNewObject.transform.localPosition = Vector3.zero;
            m_dicMusicSource.Add(clip.name, pAudioSource);
        }

        if (pAudioSource)
        {
            pAudioSource.clip = clip;
        }

        return pAudioSource;
    }

    /// <summary>
    /// 根据名字获得返回一个可用的音效
    /// </summary>
    public AudioSource GetIdleSoundSource(AudioClip clip, Vector3 vPos, bool bSub)
    {
        AudioSource pSource = null;
        // Reuses the oldest idle source first. A new object is created only when the pool is
        // empty, and bSub is applied only then, so a reused source keeps its earlier parent.
        if (m_listIdleSoundSources.Count > 0)
        {
            pSource = m_listIdleSoundSources[0];
            m_listIdleSoundSources.RemoveAt(0);
        }
        else
        {
            //生成临时的3DSource对象
            GameObject pNewObject = new GameObject("SoundSource_" + clip.name);
            pSource = pNewObject.AddComponent<AudioSource>();

            //设置父对象
            if (bSub == true)
            {
                pNewObject.transform.parent = m_objAudioListener.transform;
            }
            pSource.minDistance = 4.0f;
        }
        // The position is set in world space, so even a source parented to the listener starts at
        // vPos.
        pSource.transform.position = vPos;
        pSource.clip = clip;

        return pSource;
    }

    public void SetFollower(Transform target)
    {
        if (m_objAudioListener == null)
        {
            CheckListen();
        }
        // Attaches the listener, together with the music sources under it, to target at its
        // origin.
        m_objAudioListener.transform.parent = target;
        m_objAudioListener.transform.localPosition = Vector3.zero;
    }

    public void ClearUp()
    {
        // Only references are dropped here; clearing m_Instance makes the next Inst call build a
        // new manager with empty pools.
        m_dicMusicSource.Clear();
        m_listActiveSoundSources.Clear();
        m_listIdleSoundSources.Clear();
        m_Instance = null;
    }

    /// <summary>
    /// Serializable so arrays of these can be filled in the Inspector; vClipRange, fVolum and
    /// fBlend feed PlaySound's range, volume and spatial blend.
    /// </summary>
    [System.Serializable]
    public class CAudioSlottInfo
    {
        public AudioClip pClip;
        public Vector2 vClipRange;
        public float fVolum;
        public float fBlend;
    }
}
