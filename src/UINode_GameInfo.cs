/*
 * The in-race dashboard. Opening it starts a 5-second Ready-Go countdown that plays cue sounds and
 * then starts the game through CGameMgr. It also shows speed, progress and race time from callers'
 * values. A pause button freezes the game through Time.timeScale and offers a confirm panel that
 * quits to the main menu. Separately, match news is requested from httpDataHelper every
 * fRefreshTime seconds while the panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game info. dashboard.
/// </summary>
public class UINode_GameInfo : UINode
{
    public Button m_ButtonPause;
    public Text m_TextPause;
    public Text m_TextProgress;
    public Text m_TextRaceTimeTXT;
    public Text m_TextRaceTime;
    public Text m_TextSpdTXT;
    public Text m_TextSpeed;
    public Image m_ImageSpeed;
    public GameObject objReadyGo;
    public Text m_TextTimer;
    public Text m_TextTitle;
    public Text m_TextInfo;
    public AudioClip clipReadSec;
    public AudioClip clipGo;
    public AudioClip clipReady;
    private AudioSource pSourceReady;
    
    public GameObject objConfirmPanel;
    public Text m_TextConfirmTitle;
    public Text m_TextConfirmContent;
    public Button m_ButtonClose;
    public Button m_ButtonConfirm;
    public Text m_TextConfirm;
    public Button m_ButtonCancel;
    public Text m_TextCancel;
	// Use this for initialization
	void Start ()
    {
        m_ButtonPause.onClick.AddListener(OnClick_Pause);

        m_TextRaceTimeTXT.text = CommonDefine.GetText(10070);
        m_TextSpdTXT.text = CommonDefine.GetText(10071);
        m_TextTitle.text = CommonDefine.GetText(10072);
        m_TextTimer.text = fTimer.ToString();
        m_TextPause.text = CommonDefine.GetText(10110);
        m_TextTitle.text = CommonDefine.GetText(7180016);
        // The news refresh interval comes from a global table value.
        fRefreshTime = CTBLInfo.Inst.GetGlobalValue(EM_Global.emG_MatchNewTime);
        
        m_TextConfirmTitle.text = CommonDefine.GetText(10112);
        m_TextConfirmContent.text = CommonDefine.GetText(10113);
        m_ButtonClose.onClick.AddListener(OnClick_Close);
        m_ButtonConfirm.onClick.AddListener(OnClick_Confirm);
        m_TextConfirm.text = CommonDefine.GetText(800004);
        m_ButtonCancel.onClick.AddListener(OnClick_Cancel);
        m_TextCancel.text = CommonDefine.GetText(10019);
    }



    bool bTimer = false;
    float fTimerStart = 0;
    /// <summary>
    /// fTimer is the countdown length in seconds, and iIndex is the next whole elapsed second at
    /// which a cue sound plays.
    /// </summary>
    float fTimer = 5;
    int iIndex = 1;
    // Update is called once per frame
    void Update()
    {
        if (bTimer)
        {
            fTimerStart -= Time.deltaTime;
            // The display rounds up, so 4.3 s remaining shows 5, and the shown numbers run from 5
            // down to 1.
            m_TextTimer.text = ((int)fTimerStart + 1).ToString();
            // At elapsed 1 s the ready clip starts along with a tick, and ticks follow at 2, 3 and
            // 4 s. At 5 s the go clip plays and the ready clip is stopped. Only one cue can fire
            // per frame.
            if (fTimer - fTimerStart >= iIndex)
            {
                Debug.Log("Index: "+iIndex);
                if (iIndex == 1)
                {
                    pSourceReady = CAudioManager.Inst.Play2DSound(clipReady,false,1.0f);
                }
                if (iIndex < 5)
                {
                    CAudioManager.Inst.Play2DSound(clipReadSec, false, 1.0f);
                }
                else
                {
                    CAudioManager.Inst.Play2DSound(clipGo, false, 1.0f);
                    pSourceReady.Stop();
                }
                iIndex++;
            }

            // The countdown ends when the remaining time reaches zero, which resets the timer and
            // starts the race.
            if (fTimerStart <= 0)
            {
                ShowReadyGo(false);
                CGameMgr.Instance.StartGame();
            }
        }
        // News timing runs every frame whether or not the countdown is active.
        UpdateMatchNews(Time.deltaTime);
    }

    public override void OpenLogic(object objData)
    {
        base.OpenLogic(objData);

        ShowReadyGo(true);
        SetProgress(0);
        // A maximum of 1 avoids dividing by zero in the fill amount.
        SetSpeed(0, 1);
        SetTime(0);

        bMatchNews = true;
        // Resetting the accumulator makes the first news request come one full interval after
        // opening.
        fRefreshStart = 0.0f;

        CGameMgr.Instance.ShowGlobalLight(true);
    }

    public override void CloseLogic(object objData)
    {
        base.CloseLogic(objData);        
       
    }
    
    void OnClick_Pause()
    {
        SetPauseState(true);
    }

    void OnClick_Confirm()
    {
        SetPauseState(false);
        CGameMgr.Instance.GameOverUnusual();

        UIMgr.Instance.ShowUI(EM_UINode.emUI_GameInfo, false);
        UIMgr.Instance.ShowUI(EM_UINode.emUI_MainMenu, true);
    }

    void OnClick_Cancel()
    {
        SetPauseState(false);
    }

    void OnClick_Close()
    {
        SetPauseState(false);
    }

    bool bPause = false;
    void SetPauseState(bool bState)
    {
        bPause = bState;
        // With timeScale 0, Time.deltaTime is 0, so the countdown and the news timer freeze while
        // the confirm panel is up.
        Time.timeScale = bPause ? 0 : 1;
        objConfirmPanel.SetActive(bState);       
    }
    public void SetGameInfo(string strInfo)
    {
        // Info text is appended, whereas setHeadInfoNews replaces it.
        m_TextInfo.text += strInfo;
    }
    public void ShowReadyGo(bool bShow)
    {
        objReadyGo.SetActive(bShow);

        bTimer = bShow;
        // Showing or hiding both reset the countdown to its full length and rewind the cue index.
        fTimerStart = fTimer;
        iIndex = 1;
    }
    public void SetSpeed(float fSpd, float fMaxSpd)
    {
        // Speed arrives in metres per second, and multiplying by 3.6 gives km/h, so 25 shows as
        // 90. The fill bar is the speed's fraction of the maximum.
        m_TextSpeed.text = string.Format("{0} km / h", Mathf.RoundToInt(fSpd*3.6f));
        m_ImageSpeed.fillAmount = fSpd / fMaxSpd;
    }
    public void SetProgress(float fRate)
    {
        // Progress is capped at 100% and truncated, so 0.456 shows 45.
        fRate = Mathf.Min(fRate, 1.0f);
        m_TextProgress.text = string.Format("{0} {1}%", CommonDefine.GetText(10069), (int)(fRate * 100));
    }
    public void SetTime(int _iTime)
    {
        // The time is in milliseconds. For example, 83456 gives 1 minute, 23 seconds and 456 ms,
        // shown as 01:23.456.
        int iMinu = _iTime / 60000;
        int iSecond = (_iTime - iMinu*60*1000)/1000;
        int iMilli = _iTime - iMinu * 60 * 1000 - iSecond * 1000;
        m_TextRaceTime.text = string.Format("{0}:{1}.{2}", iMinu.ToString("D2"), iSecond.ToString("D2"), iMilli.ToString("D3"));
    }
    private bool bMatchNews = false;
    private float fRefreshTime;
    private float fRefreshStart;
    private void UpdateMatchNews(float _fDelta)
    {
        if (bMatchNews)
        {
            fRefreshStart += _fDelta;
            if (fRefreshStart >= fRefreshTime)
            {
               httpDataHelper.instance.GetMatchNews();
                // Subtracting the interval, rather than zeroing, keeps the overshoot, so requests
                // stay on an even cadence.
                fRefreshStart -= fRefreshTime;
            }
        }
    }
    public void setHeadInfoNews(string news)
    {
        m_TextInfo.text = news;
    }
}
