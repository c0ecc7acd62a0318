/*
 * Plays one preview clip at a time through the AudioSource on its GameObject and shows an
 * indicator image for the resource being played. PlayAudioClip stops the current clip before
 * starting the new one and swaps the indicator. Once the source stops playing, Update hides the
 * indicator and forgets the resource.
 */
using UnityEngine;
using UnityEngine.UI;
using ElraVex;
public class TA_AudioManager : TA_MonoBehaviourSingleton<TA_AudioManager>
{
    AudioSource AudioSource;
    bool m_isPlaying = false;
    Image m_curShowImg;
    public override bool CustomDontDestroyOnLoad
    {
        get
        {
            return false;
        }
    }
    TA_ExportToEditorResourceData item = null;

    void Start()
    {
        // PlayAudioClip, Stop and Update all use AudioSource, so this must run first.
        AudioSource = gameObject.GetComponent<AudioSource>();
    }
    public void PlayAudioClip(AudioClip ac,Image img,TA_ExportToEditorResourceData curData)
    {
        Stop();
        AudioSource.clip = ac;
        AudioSource.Play();
        m_isPlaying = true;
        SetPlayingImage(img, curData);
    }
    public bool isPlayingData(TA_ExportToEditorResourceData data)
    {
        // Reference comparison: it is true only for the object given to the last SetPlayingImage,
        // until playback ends.
        return data == item;
    }
    public void SetPlayingImage(Image img,TA_ExportToEditorResourceData curData)
    {
        if(m_curShowImg!=null)
        {
            m_curShowImg.gameObject.SetActive(false);
        }
        item = curData;
        m_curShowImg = img;
        if (img != null)
        {
            img.gameObject.SetActive(true);
        }
    }
    public void Stop()
    {
        AudioSource.Stop();
        AudioSource.clip = null;
        m_isPlaying = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(!AudioSource.isPlaying && item != null)
        {
            if (m_curShowImg != null)
            {
                m_curShowImg.gameObject.SetActive(false);
            }
            item = null;
            m_curShowImg = null;
        }
    }
}
