/*
 * Fills a results menu with the player's scores, ranks, quiz counts, event schedule and
 * leaderboard, and steps a first-time guide over it. Start localizes the labels and wires the
 * buttons. OpenLogic and CloseLogic turn a timed news poll on and off, and Update drives that
 * poll. httpDataHelper and other code push fetched data through the public set methods, which
 * write it into the labels and into shared CGameMgr state. Quiz pages open in an embedded web view
 * that the home button tears down again, while the ranking and event buttons open the external
 * browser.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ICODES.STUDIO.WWebView;
using ElraVex;

/// <summary>
/// 成绩菜单界面
/// </summary>
public class UINode_GradeMenu : UINode
{
    public Text m_text_title;
    public Text m_text_gradeTitle;
    public Text m_text_gradeNum;
    public Text m_text_worldRank;
    public Text m_text_countryRank;
    public Text m_text_headTileLeft;
    public Text m_text_bestGrade;
    public Text m_text_rank;
    public Text m_text_KingGrade;
    public Button m_button_EnterRace;
    public Text m_text_headTitleRight;
    public Text m_text_hasQue;
    public Text m_text_hasRightQue;
    public Text m_text_hasScienceGrade;
    public Button m_button_enterQues;
    public Text m_text_fireing;
    public Text m_text_processHead;
    public Button m_button_raceWeb;
    public Text m_text_process1;
    public Text m_text_process2;
    public Text m_text_process3;
    public Text m_text_process4;
    public Text m_text_gradeRankHead;
    public Button m_button_viewRanking;
    public Button m_button_backWorld;
    public Button homePage;
    public WWebView webView;
    public SampleWebView pWebView;
    public GameObject m_objWebView;

    //总成绩
    public Text m_INtext_totalGrade;
    public Text m_INtext_totalRank;
    public Text m_INtext_countryRank;

    //赛道
    public Text m_INtext_cityRace_notice;
    public Text m_INtext_cityRace_ScoreInfo;
    public Text m_INtext_cityRace_bestGrade;
    public Text m_INtext_cityRace_carRank;
    public Text m_INtext_cityRace_carKingGrade;

    //答题王
    public Text m_INtext_headKing_notice;
    public Text m_INtext_headKing_notice1;
    public Text m_INtext_headKing_answeredCount;
    public Text m_INtext_headKing_rightCount;
    public Text m_INtext_headking_scienceCount;

    public Text m_Text_RaceFen1;
    public Text m_Text_RaceFen2;
    public Text m_Text_RaceMing1;
    public Text m_Text_Head_TI1;
    public Text m_Text_Head_TI2;
    public Text m_Text_Head_Fen1;

    //热门赛事
    public Text m_INtext_hotCompetition_Content;
    public Slider m_INSlider_CompetitionProcess;
    public Text[] head_time;
    public Text[] head_title;
    public Text[] head_statusDesc;

    //用户信息
    public Button m_Button_UserInfo;
    public Text m_Text_UserName;
    public RawImage imageHeadIcon;

    //新手引导
    public GameObject objGuider;
    public GameObject objGuiderInfo;
    public Text m_TextTitle;
    public Text m_TextInfoTitle;
    public Text m_TextInfo;
    public Text m_TextHint;
    public Button m_ButtonCloseGuider;
    public Button m_ButtonNext;

    /// <summary>
    /// Current guide step: 0 is the first page, and 6 or more ends the guide. Changed only by
    /// OpenLogic and OnClick_NextGuider.
    /// </summary>
    private int iIndex;
    /// <summary>
    /// Mask image hidden for the current guide step, kept so that the next step can show it again.
    /// </summary>
    private Image imaCurImage;

    //赛事新闻刷新
    private bool bMatchNews;
    private float fRefreshTime;
    private float fRefreshStart;

    /// <summary>
    /// One row widget per leaderboard slot. The count here caps how many entries setRankList can
    /// show.
    /// </summary>
    public List<CUIItem_Rank> lstRankInfo = new List<CUIItem_Rank>();
    /// <summary>
    /// One mask per guide step, hidden in turn by OnClick_NextGuider.
    /// </summary>
    public List<Image> lstMask = new List<Image>();

    void Start()
    {
        // Every label comes from CommonDefine.GetText by numeric text id. Several labels reuse one
        // id, such as 7180029 for three score-unit labels.
        m_text_title.text = CommonDefine.GetText(7180001);
        m_text_gradeTitle.text = CommonDefine.GetText(7180002);
        m_text_gradeNum.text = CommonDefine.GetText(7180003);
        m_text_worldRank.text = CommonDefine.GetText(7180004);
        m_text_countryRank.text = CommonDefine.GetText(7180005);
        m_text_headTileLeft.text = CommonDefine.GetText(7180006);
        m_text_bestGrade.text = CommonDefine.GetText(7180007);
        m_text_rank.text = CommonDefine.GetText(7180008);
        m_text_KingGrade.text = CommonDefine.GetText(7180009);
        m_button_EnterRace.GetComponentInChildren<Text>().text = CommonDefine.GetText(7180010);
        m_button_EnterRace.onClick.AddListener(OnClick_EnterRace);
        m_text_headTitleRight.text = CommonDefine.GetText(7180011);
        m_text_hasQue.text = CommonDefine.GetText(7180012);
        m_text_hasRightQue.text = CommonDefine.GetText(7180013);
        m_text_hasScienceGrade.text = CommonDefine.GetText(7180014);
        m_button_enterQues.GetComponentInChildren<Text>().text = CommonDefine.GetText(7180015);
        m_button_enterQues.onClick.AddListener(OnClick_Que);
        m_text_fireing.text = CommonDefine.GetText(7180016);
        m_text_processHead.text = CommonDefine.GetText(7180017);
        m_text_process1.text = CommonDefine.GetText(7180018);
        m_text_process2.text = CommonDefine.GetText(7180019);
        m_text_process3.text = CommonDefine.GetText(7180020);
        m_text_process4.text = CommonDefine.GetText(7180021);
        m_button_raceWeb.GetComponentInChildren<Text>().text = CommonDefine.GetText(7180022);
        m_button_raceWeb.onClick.AddListener(OnClick_raceWeb);
        m_text_gradeRankHead.text = CommonDefine.GetText(7180023);
        m_button_viewRanking.GetComponentInChildren<Text>().text = CommonDefine.GetText(7180024);
        m_button_viewRanking.onClick.AddListener(OnClick_viewRank);
        m_button_backWorld.GetComponentInChildren<Text>().text = CommonDefine.GetText(7180025);
        homePage.onClick.AddListener(OnClick_HomePage);
        m_INtext_cityRace_notice.text = CommonDefine.GetText(7180026);
        m_INtext_headKing_notice.text = CommonDefine.GetText(7180027);
        m_Text_RaceFen1.text = CommonDefine.GetText(7180029);
        m_Text_RaceFen2.text = CommonDefine.GetText(7180029);
        m_Text_RaceMing1.text = CommonDefine.GetText(7180031);
        m_Text_Head_TI1.text = CommonDefine.GetText(7180030);
        m_Text_Head_TI2.text = CommonDefine.GetText(7180030);
        m_Text_Head_Fen1.text = CommonDefine.GetText(7180029);
        m_Button_UserInfo.onClick.AddListener(OnClick_UserInfo);
        m_ButtonCloseGuider.onClick.AddListener(OnClick_CloseGuider);
        m_ButtonNext.onClick.AddListener(OnClick_NextGuider);
        m_TextTitle.text = CommonDefine.GetText(10091);
        m_TextHint.text = CommonDefine.GetText(10092);
        // Loaded once here; UpdateMatchNews reads it every frame.
        fRefreshTime = CTBLInfo.Inst.GetGlobalValue(EM_Global.emG_MatchNewTime);
    }

    public override void OpenLogic(object objData)
    {
        base.OpenLogic(objData);
        // In guide mode the guide starts again from step 0 each time the menu opens. Otherwise the
        // enter button is moved out of the guide object so it stays usable while that object is
        // hidden.
        if (CGameMgr.Instance.Guider)
        {
            objGuider.SetActive(true);
            iIndex = 0;
            SetGuiderInfo();
        }
        else
        {
            objGuider.SetActive(false);
            // Assigning Transform.parent keeps the button's world position, so it does not jump on
            // screen when it changes parent.
            m_button_EnterRace.transform.parent = objGuider.transform.parent;
        }
        // Restarting the accumulator at 0 means the first news fetch comes one full interval after
        // opening, not at once.
        bMatchNews = true;
        fRefreshStart = 0f;
    }

    public override void CloseLogic(object objData)
    {
        base.CloseLogic(objData);
        // Stops the news poll while the menu is closed. fRefreshStart is left as is and is reset
        // again by OpenLogic.
        bMatchNews = false;
    }

    private void OnClick_HomePage()
    {
        // Reverses the button swap made in OpenWebView, asks httpDataHelper to reload the head
        // data, and then destroys the web view.
        homePage.gameObject.SetActive(false);
        m_button_backWorld.gameObject.SetActive(true);
        httpDataHelper.instance.Get_headInterface();
        webView.Destroy();
    }

    private void OnClick_UserInfo()
    {
        // Shows the user info page first, then hides this menu.
        UIMgr.Instance.ShowUI(EM_UINode.emUI_UserInfo, true, null);
        UIMgr.Instance.ShowUI(EM_UINode.emUI_GradeMenu, false, null);
    }

    private void OnClick_viewRank()
    {
        Application.OpenURL("http://galleno.example/portal/game/ranking");
    }

    private void OnClick_raceWeb()
    {
        Application.OpenURL("http://galleno.example");
        // Unlike the ranking button, this one also records an analytics event after opening the
        // browser.
        CustomAnalytics.CustomEvent("click galleno", null);
    }

    /// <summary>
    /// Swaps the home button in for the back button, then sets every stored cookie as "key=value"
    /// for the target address. The cookies are set before Navigate so they are in place when the
    /// page loads.
    /// </summary>
    private void OpenWebView(string _url)
    {
        homePage.gameObject.SetActive(true);
        m_button_backWorld.gameObject.SetActive(false);
        foreach (KeyValuePair<string, string> _cookie in TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.cookies)
        {
            webView.SetCookie(_url, _cookie.Key + "=" + _cookie.Value);
        }
        webView.Navigate(_url);
    }

    private void OnClick_EnterRace()
    {
        // In guide mode the button enters the game directly. Otherwise it only returns to the main
        // menu.
        if (CGameMgr.Instance.Guider)
        {
            CGameMgr.Instance.EnterGame();
            UIMgr.Instance.ShowUI(EM_UINode.emUI_GradeMenu, false, null);
        }
        else
        {
            UIMgr.Instance.ShowUI(EM_UINode.emUI_GradeMenu, false, null);
            UIMgr.Instance.ShowUI(EM_UINode.emUI_MainMenu, true, null);
        }
    }

    private void OnClick_Que()
    {
        // The host gains a "testing." prefix whenever the service base address contains "testing",
        // so test builds reach the matching quiz server.
        string _strHost = "http://";
        if (BusinessAPI.BASE_HOME.Contains("testing"))
        {
            _strHost += "testing.";
        }
        string _strUrl = _strHost + "game.zalnolor.example/game/start";
        Debug.Log(_strUrl);
        // The language query is added after the debug log, so the logged address has no language
        // part.
        _strUrl += CommonDefine.GetLanguageQuery();
        OpenWebView(_strUrl);
    }

    /// <summary>
    /// The headIcon and name arguments are not used here; the icon and name come in through
    /// SetHeadIcon and SetUsername instead.
    /// </summary>
    public void setUserInfo(Sprite headIcon, string name, string totalGrade, string worldRank, string countryRank)
    {
        CommonDefine.CheckStrings(ref totalGrade);
        CommonDefine.CheckStrings(ref worldRank);
        CommonDefine.CheckStrings(ref countryRank);
        m_INtext_totalGrade.text = totalGrade;
        m_INtext_totalRank.text = worldRank;
        m_INtext_countryRank.text = countryRank;
    }

    public void setCityRace(string notice, string notice1, string bestGrade, string carRank, string carKingGrade)
    {
        // The bool that CheckStrings returns for rank and king score chooses 0 instead of parsing
        // the string. Otherwise int.Parse stores the parsed value in CGameMgr before the text is
        // shown.
        CGameMgr.Instance.RaceRank = CommonDefine.CheckStrings(ref carRank) ? 0 : int.Parse(carRank);
        CGameMgr.Instance.GodScore = CommonDefine.CheckStrings(ref carKingGrade) ? 0 : int.Parse(carKingGrade);
        CommonDefine.CheckStrings(ref notice1);
        CommonDefine.CheckStrings(ref bestGrade);
        // notice1 is inserted into the localized format string 7180028, not shown on its own.
        m_INtext_cityRace_ScoreInfo.text = string.Format(CommonDefine.GetText(7180028), notice1);
        m_INtext_cityRace_bestGrade.text = bestGrade;
        m_INtext_cityRace_carRank.text = carRank;
        m_INtext_cityRace_carKingGrade.text = carKingGrade;
    }

    public void setHeadInfoNews(string news)
    {
        m_INtext_hotCompetition_Content.text = news;
    }

    public void setHeadKing(string notice, string notice1, string answeredCount, string rightCount, string ScienceCount)
    {
        // Exact, case-sensitive comparison: "True", null or any other value selects text 7180032.
        if (notice1 == "true")
        {
            m_INtext_headKing_notice1.text = CommonDefine.GetText(7180033);
        }
        else
        {
            m_INtext_headKing_notice1.text = CommonDefine.GetText(7180032);
        }
        CommonDefine.CheckStrings(ref answeredCount);
        CommonDefine.CheckStrings(ref rightCount);
        CommonDefine.CheckStrings(ref ScienceCount);
        m_INtext_headKing_answeredCount.text = answeredCount;
        m_INtext_headKing_rightCount.text = rightCount;
        m_INtext_headking_scienceCount.text = ScienceCount;
    }

    public void setScrollText(List<string> contents)
    {
        // Starts as null, which C# concatenation treats as empty. Each line gets a trailing "\n",
        // so ["A","B"] gives "A\nB\n". An empty list leaves the text set to null.
        string _strContent = null;
        foreach (string _strLine in contents)
        {
            _strContent = _strContent + _strLine + "\n";
        }
        m_INtext_hotCompetition_Content.text = _strContent;
    }

    /// <summary>
    /// Each schedule row counts as a quarter of the progress bar. Rows are filled only up to the
    /// shortest of the three label arrays and the data.
    /// </summary>
    public void setProcessText(httpDataHelper.data4[] _Data)
    {
        float _fStep = 0.25f;
        float _fProcess = 0.25f;
        bool _bFinished = true;
        // Trace for statuses "2","2","1","0": the value goes 0.25, 0.5, 0.75, then the "1" sets it
        // to 0.25*3 = 0.75 and stops further counting, so the bar shows 0.75 and Matching becomes
        // true.
        for (int i = 0; i < head_time.Length && i < head_title.Length && i < head_statusDesc.Length; i++)
        {
            if (i < _Data.Length)
            {
                head_time[i].text = _Data[i].time;
                head_title[i].text = _Data[i].title;
                head_statusDesc[i].text = GetMatchStatus(_Data[i].status);
                // Status "0" or "3" before any "1" leaves the progress value unchanged, but later
                // rows are still counted.
                if (_bFinished)
                {
                    if (_Data[i].status == "2")
                    {
                        _fProcess += _fStep;
                    }
                    else if (_Data[i].status == "1")
                    {
                        _fProcess = _fStep * (i + 1);
                        _bFinished = false;
                    }
                }
            }
        }
        // With four "2" rows the value reaches 1.25. The slider clamps it to its own range.
        m_INSlider_CompetitionProcess.value = _fProcess;
        // CGameMgr.Matching is true only when some row had status "1".
        CGameMgr.Instance.Matching = !_bFinished;
    }

    public void setRankList(httpDataHelper.plist1Group[] _GroupList)
    {
        // Fills rows in order and hides the leftover slots. With 10 rows and 3 groups, rows 3 to 9
        // are hidden.
        for (int i = 0; i < lstRankInfo.Count; i++)
        {
            if (i < _GroupList.Length)
            {
                lstRankInfo[i].gameObject.SetActive(true);
                string _strNickname = _GroupList[i].nickname;
                CommonDefine.CheckStrings(ref _strNickname);
                lstRankInfo[i].SetData(_strNickname, _GroupList[i].avater, _GroupList[i].total_order, _GroupList[i].total_scores);
            }
            else
            {
                lstRankInfo[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetHeadIcon(string strUrl)
    {
        CGameMgr.Instance.SetHeadIcon(strUrl, imageHeadIcon);
    }

    public void SetUsername(string strUsername)
    {
        CommonDefine.CheckStrings(ref strUsername);
        m_Text_UserName.text = strUsername;
    }

    private void OnClick_CloseGuider()
    {
        objGuider.SetActive(false);
    }

    private void OnClick_NextGuider()
    {
        // Shows the previous step's mask again, then hides the mask for the step being left (index
        // before the increment). Step k is therefore displayed with mask k-1 hidden.
        if (imaCurImage != null)
        {
            imaCurImage.gameObject.SetActive(true);
        }
        // Past the last mask, no new mask is hidden, but iIndex still advances toward the default
        // case.
        if (iIndex < lstMask.Count)
        {
            imaCurImage = lstMask[iIndex];
            imaCurImage.gameObject.SetActive(false);
        }
        iIndex++;
        SetGuiderInfo();
    }

    private void SetGuiderInfo()
    {
        Debug.Log("iIndex: " + iIndex);
        switch (iIndex)
        {
            // Step 0 shows only a title. Step 5 clears the title and leaves the info text visible
            // as step 4 left it.
            case 0:
                m_TextInfoTitle.text = CommonDefine.GetText(10097);
                m_TextInfoTitle.gameObject.SetActive(true);
                m_TextInfo.gameObject.SetActive(false);
                break;
            case 1:
                m_TextInfoTitle.text = CommonDefine.GetText(10093);
                m_TextInfo.text = CommonDefine.GetText(10098);
                m_TextInfoTitle.gameObject.SetActive(true);
                m_TextInfo.gameObject.SetActive(true);
                break;
            case 2:
                m_TextInfoTitle.text = CommonDefine.GetText(10094);
                m_TextInfo.text = CommonDefine.GetText(10099);
                m_TextInfoTitle.gameObject.SetActive(true);
                m_TextInfo.gameObject.SetActive(true);
                break;
            case 3:
                m_TextInfoTitle.text = CommonDefine.GetText(10095);
                m_TextInfo.text = CommonDefine.GetText(10100);
                m_TextInfoTitle.gameObject.SetActive(true);
                m_TextInfo.gameObject.SetActive(true);
                break;
            case 4:
                m_TextInfoTitle.text = CommonDefine.GetText(10096);
                m_TextInfo.text = CommonDefine.GetText(10101);
                m_TextInfoTitle.gameObject.SetActive(true);
                m_TextInfo.gameObject.SetActive(true);
                break;
            case 5:
                m_TextInfoTitle.text = string.Empty;
                m_TextInfo.text = CommonDefine.GetText(10102);
                m_TextInfoTitle.gameObject.SetActive(true);
                break;
            // Ends the guide: Next and the info panel are hidden, and the enter button is moved
            // into the guide object as its last child so it draws above the guide's masks.
            default:
                m_ButtonNext.gameObject.SetActive(false);
                objGuiderInfo.SetActive(false);
                m_button_EnterRace.transform.parent = objGuider.transform;
                m_button_EnterRace.gameObject.GetComponent<RectTransform>().SetAsLastSibling();
                break;
        }
    }

    void Update()
    {
        UpdateMatchNews(Time.deltaTime);
    }

    private void UpdateMatchNews(float _fDelta)
    {
        if (bMatchNews)
        {
            // Subtracting the interval instead of zeroing keeps the leftover time. With an
            // interval of 5 s and 5.02 s gathered, a fetch fires and 0.02 s carries over. An
            // interval of 0 or less fires a fetch on every frame.
            fRefreshStart += _fDelta;
            if (fRefreshStart >= fRefreshTime)
            {
                httpDataHelper.instance.GetMatchNews();
                fRefreshStart -= fRefreshTime;
            }
        }
    }

    private string GetMatchStatus(string status)
    {
        // Unknown status codes, null included, fall through every case and return an empty string.
        string _strStatus = string.Empty;
        switch (status)
        {
            case "0":
                _strStatus = CommonDefine.GetText(7180034);
                break;
            case "1":
                _strStatus = CommonDefine.GetText(7180035);
                break;
            case "2":
                _strStatus = CommonDefine.GetText(7180036);
                break;
            case "3":
                _strStatus = CommonDefine.GetText(7180037);
                break;
        }
        return _strStatus;
    }
}
