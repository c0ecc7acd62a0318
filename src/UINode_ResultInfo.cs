/*
 * Drives an end-of-round result panel. ShowResult chooses which result group, music, titles and
 * text fields are visible, based on whether a match is running and whether the round was won.
 * SetRankInfo then fills the score, best-score and rank lines, and turns a non-empty link into a
 * QR texture. None of the share buttons sends anything: each goes through ShareLogic, which
 * reveals the QR overlay showing whatever texture encoded holds, and the close button hides it
 * again. Confirm returns to the main menu and hides this panel and the game info panel; change and
 * code do that first, then fire the same-named buttons on the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.Common;

public class UINode_ResultInfo : UINode
{
    public GameObject           objWinResult;
    public Button               m_ButtonWechat;                 // 微信
    public Button               m_ButtonFriendGroup;            // 朋友圈
    public Button               m_ButtonQQ;                     // QQ
    public Button               m_ButtonQQZone;                 // QQ空间
    public Button               twitterBtn;                     // 分享
    public Text                 m_TextShare;

    public GameObject           objLoseResult;
    public Button               m_UIButton_Change;              // 换一个
    public Text                 m_TextChange;
    public Button               m_UIButton_Code;                // 进入编程
    public Text                 m_TextCode;

    public Text                 m_TextTitle;                    // 标题
    public Text                 m_TextResultTitle;               // 本次得分
    public Text                 m_TextScoreTXT;                 // 本次得分
    public Text                 m_TextScore;                    // 分数
    public Text                 m_TextScoreBestTXT;             // 最好成绩
    public Text                 m_TextScoreBest;                // 时间
    public Text                 m_TextRankInf;                  // 排名信息
    public Text                 m_TextResultHint;               // 成绩提示
    public Button               m_ButtonConfirm;                // 确认
    public Text                 m_TextConfirm;                  // 继续
    public GameObject           obj2DCode;                      // 爽文2d二维码
    public RawImage             m_Ima2DCode;
    public Button               m_ButtonClose;                  // 关闭爽文二维码

    public CAudioManager.CAudioSlottInfo WinClip;   //获胜
    public CAudioManager.CAudioSlottInfo LoseClip;  //失败
    /// <summary>
    /// Texture shown on the share overlay. GetEncodeTexture destroys and replaces it, so any other
    /// reference to the old texture is left pointing at a destroyed object.
    /// </summary>
    public Texture2D encoded;

    void Start()
    {
        m_ButtonWechat.onClick.AddListener(OnClick_WeChat);
        m_ButtonFriendGroup.onClick.AddListener(OnClick_FriendGroup);
        m_ButtonQQ.onClick.AddListener(OnClick_QQ);
        m_ButtonQQZone.onClick.AddListener(OnClick_QQZone);
        twitterBtn.onClick.AddListener(OnClick_Twitter);
        m_ButtonConfirm.onClick.AddListener(OnClick_Confirm);
        m_UIButton_Change.onClick.AddListener(OnClick_Change);
        m_UIButton_Code.onClick.AddListener(OnClick_Code);

        // The static labels come from the text table by numeric id; the score and rank values are
        // filled later by SetRankInfo.
        m_TextScoreTXT.text = CommonDefine.GetText(10077);
        m_TextScoreBestTXT.text = CommonDefine.GetText(10078);
        m_TextShare.text = CommonDefine.GetText(10083);
        m_TextCode.text = CommonDefine.GetText(10024);
        m_TextChange.text = CommonDefine.GetText(10023);
        m_ButtonClose.onClick.AddListener(OnClick_Close);
    }

    void Update()
    {

    }

    public override void OpenLogic(object objData)
    {
        base.OpenLogic(objData);
    }

    public override void CloseLogic(object objData)
    {
        base.CloseLogic(objData);
    }

    /// <summary>点击微信好友按钮的回调</summary>
    void OnClick_WeChat()
    {
        ShareLogic(CShare.sharePlatform.shareWxFriends);
    }

    /// <summary>点击微信朋友圈按钮的回调</summary>
    void OnClick_FriendGroup()
    {
        ShareLogic(CShare.sharePlatform.shareWxSpace);
    }

    /// <summary>点击QQ好友按钮的回调</summary>
    void OnClick_QQ()
    {
        ShareLogic(CShare.sharePlatform.shareQqFriends);
    }

    /// <summary>点击QQ空间按钮的回调</summary>
    void OnClick_QQZone()
    {
        ShareLogic(CShare.sharePlatform.shareQqSpace);
    }

    void OnClick_Twitter()
    {
        ShareLogic(CShare.sharePlatform.shareQqSpace);
    }

    /// <summary>
    /// Opens the QR overlay and points its image at encoded. The platform value only tells the
    /// callers apart and plays no part in what is shown. If no link has been encoded yet, the image
    /// shows whatever encoded currently holds.
    /// </summary>
    void ShareLogic(CShare.sharePlatform emPlatform)
    {
        obj2DCode.SetActive(true);
        m_Ima2DCode.texture = encoded;
    }

    /// <summary>确认按钮回调</summary>
    void OnClick_Confirm()
    {
        UIMgr.Instance.ShowUI(EM_UINode.emUI_MainMenu, true, true);

        UIMgr.Instance.ShowUI(EM_UINode.emUI_ResultInfo, false);
        UIMgr.Instance.ShowUI(EM_UINode.emUI_GameInfo, false);
    }

    /// <summary>换一个回调</summary>
    void OnClick_Change()
    {
        // Confirm runs first, so the main menu is visible and the result panels are hidden before
        // its change button fires. If GetUI returns nothing or another type, the cast yields null
        // and only the return to the menu happens.
        OnClick_Confirm();
        UINode_MainMenu pMainMenu = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;
        if (pMainMenu != null)
        {
            pMainMenu.m_UIButton_Change.onClick.Invoke();
        }
    }

    /// <summary>编程回调</summary>
    void OnClick_Code()
    {
        // Same pattern as OnClick_Change, forwarding to the main menu's code button instead.
        OnClick_Confirm();
        UINode_MainMenu pMainMenu = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;
        if(pMainMenu != null)
        {
            pMainMenu.m_UIButton_Code.onClick.Invoke();
        }
    }

    void OnClick_Close()
    {
        obj2DCode.SetActive(false);
    }

    /// <summary>
    /// The Matching flag picks between two layouts. In a match, the win or lose group follows bWin,
    /// and all six score, best, rank and hint fields are shown. Outside a match, the lose group
    /// (change and code buttons) is shown whatever bWin is; bWin then only chooses the music and
    /// the confirm text, the titles use fixed ids, and only the current score stays visible.
    /// </summary>
    public void ShowResult(bool bWin, int iScore,EM_FailType failType)
    {
        CAudioManager.Inst.StopAllMusic();
        if (CGameMgr.Instance.Matching)
        {
            if (bWin)
            {
                objWinResult.SetActive(true);
                objLoseResult.SetActive(false);
                CAudioManager.Inst.PlayMusic(WinClip, true);
            }
            else
            {
                objWinResult.SetActive(false);
                objLoseResult.SetActive(true);
                CAudioManager.Inst.PlayMusic(LoseClip, true);
            }

            // On a loss the title starts empty and the switch overwrites it for the three listed
            // fail types; any other failType value leaves it empty.
            m_TextTitle.text = bWin ? CommonDefine.GetText(10073) : string.Empty;
                
            if (!bWin)
            {
                switch (failType)
                {
                    case EM_FailType.emFT_Collider:
                        m_TextTitle.text = CommonDefine.GetText(10119);
                        break;
                    case EM_FailType.emFT_RedLight:
                        m_TextTitle.text = CommonDefine.GetText(10118);
                        break;
                    case EM_FailType.emFT_Max:
                        m_TextTitle.text = CommonDefine.GetText(10074);
                        break;
                }
            }


            // Each of these three fields picks one of two text ids by bWin, matching the win and
            // lose groups enabled above.
            m_TextResultTitle.text = bWin ? CommonDefine.GetText(10075) : CommonDefine.GetText(10076);
            m_TextResultHint.text = bWin ? CommonDefine.GetText(10079) : CommonDefine.GetText(10080);
            m_TextConfirm.text = bWin ? CommonDefine.GetText(10081) : CommonDefine.GetText(10082);

            m_TextScore.gameObject.SetActive(true);
            m_TextScoreTXT.gameObject.SetActive(true);
            m_TextScoreBest.gameObject.SetActive(true);
            m_TextScoreBestTXT.gameObject.SetActive(true);
            m_TextResultHint.gameObject.SetActive(true);
            m_TextRankInf.gameObject.SetActive(true);
        }
        else
        {
            objWinResult.SetActive(false);
            objLoseResult.SetActive(true);
            if (bWin)
            {
                CAudioManager.Inst.PlayMusic(WinClip, true);
            }
            else
            {
                CAudioManager.Inst.PlayMusic(LoseClip, true);
            }

            m_TextConfirm.text = bWin ? CommonDefine.GetText(10081) : CommonDefine.GetText(10082);
            m_TextTitle.text = CommonDefine.GetText(10114);
            m_TextResultTitle.text = CommonDefine.GetText(10115);
            m_TextScore.gameObject.SetActive(true);
            m_TextScoreTXT.gameObject.SetActive(true);
            m_TextScoreBest.gameObject.SetActive(false);
            m_TextScoreBestTXT.gameObject.SetActive(false);
            m_TextRankInf.gameObject.SetActive(false);
            m_TextResultHint.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The raw inputs are logged before CheckStrings rewrites each one by ref, so the screen shows
    /// the checked values while the log shows the originals. The checked rate is also stored on
    /// CGameMgr. Template 10088 receives strOver, score and strOverRate as arguments 0, 1 and 2.
    /// share_url skips the check; a null or empty link keeps the existing QR texture.
    /// </summary>
    public void SetRankInfo(string strOver, string strOverRate, string strBestResult, string strResult, string score, string share_url)
    {
        Debug.Log("strOver: " + strOver);
        Debug.Log("strOverRate: " + strOverRate);
        Debug.Log("strBestResult: " + strBestResult);
        Debug.Log("strResult: " + strResult);

        CommonDefine.CheckStrings(ref strOver);
        CommonDefine.CheckStrings(ref strOverRate);
        CGameMgr.Instance.OverRate = strOverRate;
        CommonDefine.CheckStrings(ref strBestResult);
        CommonDefine.CheckStrings(ref strResult);
        CommonDefine.CheckStrings(ref score);
        m_TextScore.text = strResult;
        m_TextScoreBest.text = strBestResult;
        m_TextRankInf.text = string.Format(CommonDefine.GetText(10088), strOver, score, strOverRate);
        if (!string.IsNullOrEmpty(share_url))
        {
            GetEncodeTexture(share_url);
        }
    }

    /// <summary>
    /// Splits a millisecond count into minutes, seconds and hundredths, each padded to two digits.
    /// For example, 75430 gives 1 minute, (75430 - 60000) / 1000 = 15 seconds and (75430 - 60000 -
    /// 15000) / 10 = 43 hundredths, so the result is "01:15:43". Minutes above 99 print with more
    /// digits, and negative input gives negative parts.
    /// </summary>
    public string SetTime(int _iTime)
    {
        int minites = _iTime / (1000 * 60);
        int seconds = (_iTime - minites * 60 * 1000) / 1000;
        int hs = (_iTime - minites * 60 * 1000 - seconds * 1000) / 10;

        return string.Format(@"{0}:{1}:{2}", minites.ToString("D2"), seconds.ToString("D2"), hs.ToString("D2"));
    }

    void GetEncodeTexture(string url)
    {
        // A new 512x512 texture is made on every call, and the previous one is destroyed. It is
        // requested at the same size as the matrix so every pixel gets written.
        if (encoded != null)
        {
            Destroy(encoded);
        }
        encoded = new Texture2D(512, 512);
        //  将href打印成二维码
        BitMatrix bitMatrix;
        var options = new Dictionary<EncodeHintType, object>();
        // The UTF-8 hint makes any non-ASCII characters in the link go into the code as UTF-8
        // bytes.
        options.Add(EncodeHintType.CHARACTER_SET, "UTF-8");
        var writer = new MultiFormatWriter();
        bitMatrix = writer.encode(url, BarcodeFormat.QR_CODE, 512, 512, options);

        int width = bitMatrix.Width;
        int height = bitMatrix.Width;
        // Every cell is written, black for a set bit and white otherwise, so no pixel keeps the
        // new texture's initial colour. Matrix index [x, y] is written to pixel (y, x).
        for (int x = 0; x < height; x++)
        {
            for (int y = 0; y < width; y++)
            {
                if (bitMatrix[x, y])
                {
                    encoded.SetPixel(y, x, Color.black);
                }
                else
                {
                    encoded.SetPixel(y, x, Color.white);
                }
            }
        }
        // SetPixel changes stay on the CPU copy until Apply uploads them; without it the RawImage
        // would show the texture's initial contents.
        encoded.Apply();

    }

}
