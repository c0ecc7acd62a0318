/*
 * Runs a main menu with panels for viewing and swapping car parts, a drag-and-drop code block
 * editor, a step-by-step guide overlay and a rotating introduction text. Start connects the
 * buttons to their handlers and fills the labels through CommonDefine.GetText. OpenLogic resets
 * the panels, music, score and rank text, guide and introduction timer each time the node opens;
 * CloseLogic stops the music and turns the global light back on. The option buttons, close buttons
 * and guide steps all go through OnClick_ChooseOption, which switches panels and the active
 * introduction array. Part choices store model IDs and push the engine, turbine and transmission
 * IDs to CGameMgr.SetAttribute. Dragged blocks are handed to the drop target that SetLogicTarget
 * recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UINode_MainMenu : UINode
{
    #region PublicValue
    public Button m_ButtonGrade;
    public Button m_UIButton_Start;
    public Text m_TextStart;
	public Button m_UIButton_UserInfo;
	public Text m_TextUserInfo;

    public Button m_UIButton_View;
    public Text m_TextView;
    public AudioClip clipView;

    public Button m_UIButton_Change;
    public Text m_TextChange;
    public AudioClip clipChange;
    public Button m_UIButton_Code;
    public Text m_TextCode;
    public Button m_UIButton_QA;
    public Text m_TextQA;

    public Button m_ButtonClosePanel;
    public Button m_ButtonCloseCode;

    public GameObject objPanelChange;
    public Text m_UILabel_Title;

    public GridLayoutGroup m_Grid_PartButton;
    public GridLayoutGroup m_Grid_PartDetail;
    public GameObject m_objWebView;

    public GameObject objPartInfo;
    public Text m_textPartInfoTitle;
    public Text m_textPartInfo;

    /// <summary>
    /// Wraps m_iEngineID. It starts at 10001, OnClick_ChangePart replaces it, and SetAttr sends it
    /// to CGameMgr.
    /// </summary>
    public int IEngineID
    {
        get { return m_iEngineID; }
        set { m_iEngineID = value; }
    }
    public int ITurbine
    {
        get { return m_iTurbineID; }
        set { m_iTurbineID = value; }
    }
    public int ITransmission
    {
        get { return m_iTransmissionID; }
        set { m_iTransmissionID = value; }
    }

    /// <summary>
    /// 属性
    /// </summary>
    public GameObject m_objAttr;
    public Text m_TextAcce;
    public Text m_TextAcceNum;
    public Slider m_SliderAcce;
    public Text m_TextMaxSpeed;
    public Text m_TextMaxSpeedNum;
    public Slider m_SliderMaxSpeed;
    public Text m_TextControl;
    public Text m_TextControlNum;
    public Slider m_SliderControl;


    /// <summary>
    /// Both start at 0 until an emPD_Turbine or emPD_Transmission detail is chosen. Until then
    /// SetAttr sends 0 for them.
    /// </summary>
    private int m_iTurbineID;
    private int m_iTransmissionID;


    /// <summary>
    /// 代码
    /// </summary>
    public GameObject objPanelCode;
    public Text m_TextCodeTitle;
    public Transform tranCodeRoot;
    public GameObject objOperateArea;

    /// <summary>
    /// Hold the highlighted code-type button and its open panel, so OnClickCodeType can restore the
    /// previous pair before showing a new one.
    /// </summary>
    private Button curBlocklyBtn;
    private GameObject curObjPanel;

    public Text m_textScore;
    public Text m_textRank;
    #endregion

    #region PublicData
    [HideInInspector]
    public int chassisID = 1001;
    [HideInInspector]
    public List<int> shoesID = new List<int>()
    {
        2001,
        2002,
        2003,
        2004
    };
    [HideInInspector]
    public int bodyID = 3001;
    #endregion

    #region PrivateData
    /// <summary>
    /// Filled once in Start from the grid children, in hierarchy order. Slot i shows the i-th table
    /// entry for the current option.
    /// </summary>
    private List<UIItem_Part> m_lstPart = new List<UIItem_Part>();
    private List<UIItem_PartDetail> m_lstDetail = new List<UIItem_PartDetail>();
    private int m_iEngineID = 10001;
    #endregion

    /// <summary>
    /// Setup order matters: m_lstPart and m_lstDetail must be filled before the
    /// OnClick_ChooseOption call further down uses them.
    /// </summary>
    void Start()
    {
        m_ButtonGrade.onClick.AddListener(OnClick_GradeMenu);
        m_UIButton_Start.onClick.AddListener(OnClick_Start);
        m_TextStart.text = CommonDefine.GetText(10020);

        m_UIButton_UserInfo.onClick.AddListener(OnClick_UserInfo);
        m_TextUserInfo.text = CommonDefine.GetText(10021);

        // Only items that are children when Start runs are collected. Items added later are never
        // filled or toggled.
        m_lstPart.AddRange(m_Grid_PartButton.GetComponentsInChildren<UIItem_Part>());
        m_lstDetail.AddRange(m_Grid_PartDetail.GetComponentsInChildren<UIItem_PartDetail>());
        m_UIButton_View.onClick.AddListener(() => { OnClick_ChooseOption(EM_OptionType.emOT_View); });
        m_UIButton_Change.onClick.AddListener(() => { OnClick_ChooseOption(EM_OptionType.emOT_Change); });
        m_UIButton_Code.onClick.AddListener(() => { OnClick_ChooseOption(EM_OptionType.emOT_Code); });
        m_UIButton_QA.onClick.AddListener(() => { OnClick_ChooseOption(EM_OptionType.emOT_QA); });

        m_TextView.text = CommonDefine.GetText(10022);
        m_TextChange.text = CommonDefine.GetText(10023);
        m_TextCode.text = CommonDefine.GetText(10024);
        m_TextQA.text = CommonDefine.GetText(10025);



        // emOT_Max reaches the default case. All panels start hidden and all three option buttons
        // start in the unselected color.
        OnClick_ChooseOption(EM_OptionType.emOT_Max);

        m_ButtonClosePanel.onClick.AddListener(OnClick_ClosePanel);
        m_ButtonCloseCode.onClick.AddListener(OnClick_CloseCode);

        m_TextCodeTitle.text = CommonDefine.GetText(10024);

        m_TextAcce.text = CommonDefine.GetText(10064);
        m_TextMaxSpeed.text = CommonDefine.GetText(10065);
        m_TextControl.text = CommonDefine.GetText(10066);
        m_objAttr.SetActive(false);

        m_textIntroduce.text = CommonDefine.GetText(201001);
        // The interval from the global table replaces the 20-second default before OpenLogic
        // starts the timer.
        fRefreshIntTime = CTBLInfo.Inst.GetGlobalValue(EM_Global.emG_GameNewsTime);



        // Button i selects EM_BlocklyType value i. emTemp is copied on every pass so that each
        // lambda keeps its own value and not the loop's final i.
        for (int i = 0; i < arrBlockly.Length; i++)
        {
            EM_BlocklyType emTemp = (EM_BlocklyType)i;
            arrBlockly[i].onClick.AddListener(() => { OnClickCodeType(emTemp); });
        }

        CGameMgr.Instance.ShowGlobalLight(false);

        m_ButtonCloseGuider.onClick.AddListener(OnClick_CloseGuider);
        m_ButtonNext.onClick.AddListener(OnClick_NextGuider);

        m_TextTitle.text = CommonDefine.GetText(10091);
        m_TextHint.text = CommonDefine.GetText(10092);
        m_TextCodeGuider.text = CommonDefine.GetText(10105);
        m_TextChangeGuider.text = CommonDefine.GetText(10107);
        m_TextAttrGuider.text = CommonDefine.GetText(10109);
    }
    /// <summary>
    /// Handles keyboard shortcuts for the code editor: copy, paste and delete of the selected
    /// block. It also advances the introduction timer.
    /// </summary>
    void Update()
    {
        // Shift+C arms copying and resets the paste offset. Each later Shift+V stacks one more
        // copy below the selected block.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.C))
        {
            bCanCopy = true;
            iCopyIndex = 0;
        }
        if (bCanCopy && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.V))
        {
            if (pCurSelected != null)
            {
                iCopyIndex++;
                GameObject objNew = GameObject.Instantiate(pCurSelected.gameObject) as GameObject;
                objNew.transform.parent = tranCodeRoot;
                UIItem_MyBlockly pNewItem = objNew.GetComponent<UIItem_MyBlockly>();
                RectTransform rtNew = objNew.gameObject.GetComponent<RectTransform>();
                // Var and Judge blocks are anchored at the left middle and all other types at the
                // left top, the same rule OnDragBegin uses for fresh clones.
                if (pCurSelected.m_emBlockly == EM_BlocklyType.emBT_Var || pCurSelected.m_emBlockly == EM_BlocklyType.emBT_Judge)
                {
                    rtNew.anchorMin = new Vector2(0, 0.5f);
                    rtNew.anchorMax = new Vector2(0, 0.5f);
                }
                else
                {
                    rtNew.anchorMin = new Vector2(0, 1.0f);
                    rtNew.anchorMax = new Vector2(0, 1.0f);
                }
                RectTransform rt = pCurSelected.gameObject.GetComponent<RectTransform>();
                // Each paste goes one block height further down. With a height of 40, the third
                // paste lands 120 units below the source.
                rtNew.position = rt.position + new Vector3(0, -rt.sizeDelta.y * iCopyIndex, 0);


                // A copy is not a template, so dragging it later moves the copy itself instead of
                // spawning another clone.
                pNewItem.Base = false;
                pNewItem.InitData(OnDragBegin, OnDragging, OnDragEnd,OnBlockClick);
            }
        }
        // Delete removes the selected block and disarms copying, so Shift+C is needed again before
        // pasting.
        if (Input.GetKeyDown(KeyCode.Delete) && pCurSelected != null)
        {
            Destroy(pCurSelected.gameObject);
            bCanCopy = false;
        }

        UpdateIntroduceInfo(Time.deltaTime);
    }

    #region Introduce
    public Text m_textIntroduce;
    float fRefreshIntTime = 20f;
    float fRefreshIntStart = 0f;
    /// <summary>
    /// arrIntroduceIndexs is the active list and points at one of three five-entry arrays.
    /// oriIntroduceIndexs is kept so SetOriIntroduceArray can return to the default list.
    /// </summary>
    int[] arrIntroduceIndexs = { 201001, 201002, 201003, 201004, 201005 };
    int[] oriIntroduceIndexs = { 201001, 201002, 201003, 201004, 201005 };
    int[] programIntroduceIndexs ={ 201006, 201007, 201008, 201009, 201010 };
    int[] powerIntroduceIndexs = { 201016, 201017, 201018, 201019, 201020 };
    int iCurIntroduceIndex = 0;
    bool bRefreshIntroduce = false;

    /// <summary>
    /// Time builds up only while bRefreshIntroduce is set, which OpenLogic does. Subtracting the
    /// interval keeps the overshoot: with a 20-second interval, a frame that reaches 20.5 moves to
    /// the next text and carries 0.5 into the next wait.
    /// </summary>
    void UpdateIntroduceInfo(float _fDelta)
    {
        if (bRefreshIntroduce)
        {
            fRefreshIntStart += _fDelta;

            if (fRefreshIntStart >= fRefreshIntTime)
            {
                fRefreshIntStart -= fRefreshIntTime;
                iCurIntroduceIndex++;


                SetIntroduceInfo();
            }
        }
    }

    void SetIntroduceInfo()
    {
        // Wraps with a single subtraction, so index 5 becomes 0 in a five-entry array. When the
        // active array is switched the index is not reset, so the new array continues from the
        // same position.
        if (iCurIntroduceIndex >= arrIntroduceIndexs.Length)
            iCurIntroduceIndex -= arrIntroduceIndexs.Length;

        m_textIntroduce.text = CommonDefine.GetText(arrIntroduceIndexs[iCurIntroduceIndex]);
    }
    #endregion

    /// <summary>
    /// A non-null objData is cast to bool. When it is true, the camera view is reset through
    /// SetViewPoint before the menu is restored.
    /// </summary>
    public override void OpenLogic(object objData)
    {
        base.OpenLogic(objData);
        bool bIsData = objData != null ? (bool)objData : false;
        if (bIsData == true)
        {
            CGameMgr.Instance.SetViewPoint();
        }

        // Every open starts with all panels closed, before the guide may open one of them again.
        OnClick_ChooseOption(EM_OptionType.emOT_Max);
        CAudioManager.Inst.StopAllMusic();
        CAudioManager.Inst.PlayMusic(BackgroundClip, true);
        CGameMgr.Instance.ShowGlobalLight(false);
        m_textScore.text = string.Format(CommonDefine.GetText(10089), CGameMgr.Instance.GodScore);
        m_textRank.text = string.Format(CommonDefine.GetText(10090), CGameMgr.Instance.RaceRank);


        // While the guide flag is set, every open restarts the guide from step 0.
        if (CGameMgr.Instance.Guider)
        {
            objGuider.SetActive(true);
            iIndex = 0;
            SetGuiderInfo();
        }
        else
        {
            objGuider.SetActive(false);
        }
        // Restarts the introduction timer and shows the current entry of whichever array is active
        // at once.
        bRefreshIntroduce = true;
        fRefreshIntStart = 0f;
        SetIntroduceInfo();
    }

    public override void CloseLogic(object objData)
    {
        // Stops the menu music and turns the global light back on. OpenLogic and Start had
        // switched it off.
        base.CloseLogic(objData);

		CAudioManager.Inst.StopAllMusic();
		CGameMgr.Instance.ShowGlobalLight(true);
    }

    #region Root

    /// <summary>
    /// GradeMenu
    /// </summary>
    void OnClick_GradeMenu()
    {
        httpDataHelper.instance.Get_headInterface();
    }

    /// <summary>
    /// Hides this node before entering the game.
    /// </summary>
    void OnClick_Start()
    {
        Debug.Log("Begin");
        UIMgr.Instance.ShowUI(EM_UINode.emUI_MainMenu, false);
        CGameMgr.Instance.EnterGame();
    }

	void OnClick_UserInfo()
	{
        // Shows the user info node and then hides this one.
        UIMgr.Instance.ShowUI(EM_UINode.emUI_UserInfo, true);
		UIMgr.Instance.ShowUI(EM_UINode.emUI_MainMenu, false);
	}

    /// <summary>
    /// 切换选项
    /// </summary>
    /// <param name="emType"></param>
    void OnClick_ChooseOption(EM_OptionType emType)
    {
        // View and Change share the part grid. Code shows the block editor. QA only hides the
        // attribute panel. Any other value closes everything.
        switch (emType)
        {
            case EM_OptionType.emOT_View:
            case EM_OptionType.emOT_Change:
                objPanelCode.SetActive(false);
                objPanelChange.SetActive(true);

                // Parts come from the table for this option type. Extra slots are hidden: with 3
                // entries and 5 slots, slots 3 and 4 are hidden. Slot 0 is selected at once, so
                // the detail grid is filled as well.
                List<CTBLInfo.CPartDetail> lst = CTBLInfo.Inst.GetPartsByType(emType);
                for (int i = 0; i < m_lstPart.Count; i++)
                {
                    if (i < lst.Count)
                    {
                        m_lstPart[i].SetData(OnClick_ChoosePart, lst[i], m_lstPart[i]);
                        m_lstPart[i].gameObject.SetActive(true);
                        if (i == 0)
                        {
                            OnClick_ChoosePart(lst[i], m_lstPart[i]);
                        }
                    }
                    else
                    {
                        m_lstPart[i].gameObject.SetActive(false);
                    }
                }

                // Only Change shows the attribute panel, resends the current part IDs and switches
                // to the power introduction list. View leaves the active introduction list
                // unchanged.
                if (emType == EM_OptionType.emOT_Change)
                {
                    m_objAttr.SetActive(true);
                    SetAttr();
                    //Play
                    CAudioManager.Inst.Play2DSound(clipChange, false);
                    m_UILabel_Title.text = CommonDefine.GetText(10023);

                    arrIntroduceIndexs = powerIntroduceIndexs;
                    SetIntroduceInfo();
                }
                else
                {
                    m_objAttr.SetActive(false);
                    CAudioManager.Inst.Play2DSound(clipView, false);

                    m_UILabel_Title.text = CommonDefine.GetText(10022);
                }
                break;
            case EM_OptionType.emOT_Code:
                m_objAttr.SetActive(false);
                objPanelCode.SetActive(true);
                objPanelChange.SetActive(false);

                // The code panel always opens on the emBT_Condition tab.
                OnClickCodeType(EM_BlocklyType.emBT_Condition);

                arrIntroduceIndexs = programIntroduceIndexs;
                SetIntroduceInfo();
                break;
            // QA hides only the attribute panel. The change and code panels stay as they were.
            case EM_OptionType.emOT_QA:
                m_objAttr.SetActive(false);
				break;
            default:
                objPanelCode.SetActive(false);
                objPanelChange.SetActive(false);
                m_objAttr.SetActive(false);
                break;
        }

        // The button of the chosen option gets the first color and the others get the second. For
        // QA and Max all three get the second.
        m_UIButton_View.image.color = (emType == EM_OptionType.emOT_View) ? new Color(0.3764706f, 0.6313726f, 0.9411765f) : new Color(0.9803921568627451f, 0.9568627450980393f, 0.8941176470588235f);
        m_UIButton_Change.image.color = (emType == EM_OptionType.emOT_Change) ? new Color(0.3764706f, 0.6313726f, 0.9411765f) : new Color(0.9803921568627451f, 0.9568627450980393f, 0.8941176470588235f);
        m_UIButton_Code.image.color = (emType == EM_OptionType.emOT_Code) ? new Color(0.3764706f, 0.6313726f, 0.9411765f) : new Color(0.9803921568627451f, 0.9568627450980393f, 0.8941176470588235f);
    }


 
    /// <summary>
    /// The part slot that is currently highlighted. OnClick_ChoosePart moves the highlight to the
    /// next one.
    /// </summary>
    UIItem_Part pCurPart;
    /// <summary>
    /// 切换部件类型
    /// </summary>
    /// <param name="objData"></param>
    /// <param name="pTarget"></param>
    void OnClick_ChoosePart(object objData, UIItem_Part pTarget)
    {
        if (pCurPart != null)
        {
            pCurPart.SetSelectState(false);
        }
        pCurPart = pTarget;
        if (pCurPart != null)
        {
            pCurPart.SetSelectState(true);
        }

        if (pCurDetail != null)
        {
            pCurDetail.SelectState(false);
        }

        CTBLInfo.CPartDetail pPartDetail = objData as CTBLInfo.CPartDetail;
        if (pPartDetail == null)
        {
            Debug.LogError(string.Empty);
            return;
        }
        List<CTBLInfo.CPartDetail> lst = CTBLInfo.Inst.GetPartsByType(pPartDetail.emPartType);
        for (int i = 0; i < m_lstDetail.Count; i++)
        {
            if (i < lst.Count)
            {
                m_lstDetail[i].gameObject.SetActive(true);
                m_lstDetail[i].SetData(OnPointerEnter, OnPointerExit, OnClick_ChangePart, lst[i], m_lstDetail[i]);
            }
            else
            {
                m_lstDetail[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The detail that is currently highlighted. OnClick_ChoosePart clears its highlight, but the
    /// field keeps pointing at it.
    /// </summary>
    UIItem_PartDetail pCurDetail;
    /// <summary>
    /// 切换零件
    /// </summary>
    /// <param name="objData"></param>
    /// <param name="pTarget"></param>
    void OnClick_ChangePart(object objData, UIItem_PartDetail pTarget)
    {
        if (pCurDetail != null)
            pCurDetail.SelectState(false);
        pCurDetail = pTarget;
        if (pCurDetail != null)
        {
            pCurDetail.SelectState(true);
        }

        CTBLInfo.CPartDetail partDetail = objData as CTBLInfo.CPartDetail;
        if (partDetail == null)
        {
            Debug.LogError(string.Empty);
            return;
        }

        switch (partDetail.emPartType)
        {
            case EM_PartDetail.emPD_Dipan:
                CGameMgr.Instance.ChangeChassis(partDetail.lstModelID[0]);
                chassisID = partDetail.lstModelID[0];
                break;
            case EM_PartDetail.emPD_Luntai:
                CGameMgr.Instance.ChangeShoes(partDetail.lstModelID);
                shoesID = partDetail.lstModelID;
                break;
            case EM_PartDetail.emPD_Cheti:
                CGameMgr.Instance.ChangeBody(partDetail.lstModelID[0]);
                bodyID = partDetail.lstModelID[0];
                break;
            case EM_PartDetail.emPD_Engine:
                m_iEngineID = partDetail.lstModelID[0];
                SetAttr();
                CustomAnalytics.CustomEvent("change Engine");
                break;
            case EM_PartDetail.emPD_Turbine:
                m_iTurbineID = partDetail.lstModelID[0];
                SetAttr();
                CustomAnalytics.CustomEvent("change Turbine");
                break;
            case EM_PartDetail.emPD_Transmission:
                m_iTransmissionID = partDetail.lstModelID[0];
                SetAttr();
                CustomAnalytics.CustomEvent("change Transmission");
                break;
            default:
                break;
        }

        m_textPartInfo.text = CommonDefine.GetText(partDetail.iName);
    }


    /// <summary>
    /// Shows the tooltip at the item's tranInfoPos with the detail's name and description. It
    /// shares m_textPartInfo with OnClick_ChangePart, so the last one to run decides that text.
    /// </summary>
    void OnPointerEnter(object _objData,UIItem_PartDetail _pPart)
    {
        CTBLInfo.CPartDetail pDetail = _objData as CTBLInfo.CPartDetail;
        objPartInfo.transform.position = _pPart.tranInfoPos.position;
        m_textPartInfoTitle.text = CommonDefine.GetText(pDetail.iName);
        m_textPartInfo.text = CommonDefine.GetText(pDetail.iDescribe);
        objPartInfo.SetActive(true);
    }

    void OnPointerExit(object _objData, UIItem_PartDetail _pPart)
    {
        objPartInfo.SetActive(false);

    }

    /// <summary>
    /// Both close buttons close every panel and go back to the original introduction list.
    /// </summary>
    void OnClick_ClosePanel()
    {
        OnClick_ChooseOption(EM_OptionType.emOT_Max);
        SetOriIntroduceArray();
    }

    void OnClick_CloseCode()
    {
        OnClick_ChooseOption(EM_OptionType.emOT_Max);
        SetOriIntroduceArray();
    }

    void SetOriIntroduceArray()
    {
        arrIntroduceIndexs = oriIntroduceIndexs;
        SetIntroduceInfo();
    }
    #endregion

    /// <summary>
    /// Sends the three stored part IDs to CGameMgr together.
    /// </summary>
    public void SetAttr()
    {
        CGameMgr.Instance.SetAttribute(m_iEngineID, m_iTurbineID, m_iTransmissionID);
    }

    /// <summary>
    /// Turns raw stats into slider values by fixed divisors of 10, 350 and 15. A top speed of 175
    /// gives 0.5. The labels show the raw numbers.
    /// </summary>
    public void SetAttr(float fAcce,float fMaxSpd,float fControl)
    {
        float fAcceSlider = fAcce / 10f;
        float fMaxSpdSlider = fMaxSpd / 350f;
        float fControlSlider = fControl / 15f;

        m_SliderAcce.value = fAcceSlider;
        m_SliderMaxSpeed.value = fMaxSpdSlider;
        m_SliderControl.value = fControlSlider;

        m_TextAcceNum.text = string.Format("{0}{1}", fAcce, CommonDefine.GetText(10067));
        m_TextMaxSpeedNum.text = string.Format("{0}KM/h", fMaxSpd);
        m_TextControlNum.text = string.Format("{0}", fControl);
    }

    #region Code

    /// <summary>
    /// 切换代码类型
    /// </summary>
    /// <param name="emType"></param>
    void OnClickCodeType(EM_BlocklyType emType)
    {
        int iIndex = (int)emType;
        if (curBlocklyBtn != null)
            curBlocklyBtn.image.color = Color.white;
        curBlocklyBtn = arrBlockly[iIndex];
        curBlocklyBtn.image.color = Color.yellow;

        if (curObjPanel != null)
            curObjPanel.SetActive(false);
        curObjPanel = arrTargetPanel[iIndex];
        curObjPanel.SetActive(true);
        List<UIItem_MyBlockly> lst = new List<UIItem_MyBlockly>();
        lst.AddRange(curObjPanel.GetComponentsInChildren<UIItem_MyBlockly>());
        for (int i = 0; i < lst.Count; i++)
        {
            lst[i].InitData(OnDragBegin, OnDragging, OnDragEnd, OnBlockClick);
        }

        CCheckEventArea[] arrAreas = Resources.FindObjectsOfTypeAll<CCheckEventArea>();
        for (int i = 0; i < arrAreas.Length; i++)
        {
            Image pImage = arrAreas[i].GetComponent<Image>();
            if (pImage != null)
            {
                Color color = pImage.color;
                color.a = 0f;
                pImage.color = color;
            }
        }
    }

    /// <summary>
    /// Projects the pointer's screen position onto the target's rectangle plane with the press
    /// camera. If the projection fails, the target stays where it is.
    /// </summary>
    void SetPosition(PointerEventData eventData, GameObject objTarget)
    {
        RectTransform rtTarget = objTarget.GetComponent<RectTransform>();
        Vector3 v3Postion;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rtTarget, eventData.position, eventData.pressEventCamera, out v3Postion))
        {
            rtTarget.position = v3Postion;
        }
    }


    /// <summary>
    /// Drag state. objDrag is set in OnDragBegin and used by OnDragging and OnDragEnd. pLogicTarget
    /// and curRect come from SetLogicTarget and are read when the drag ends.
    /// </summary>
    Vector3 vecInitPos = Vector3.zero;
    GameObject objDrag = null;
    UIItem_MyBlockly pLogicTarget;
    RectTransform curRect;
    /// <summary>
    /// Dragging a template (Base) clones it under tranCodeRoot and moves the clone. Any other block
    /// is moved itself. The dragged block is first removed from its parent block's list, and the
    /// parent's link height is recomputed.
    /// </summary>
    void OnDragBegin(PointerEventData eventData, UIItem_MyBlockly pTarget)
    {
        RectTransform rtTarget = pTarget.gameObject.GetComponent<RectTransform>();
        vecInitPos = rtTarget.position;
        //新生成一个block到root目录下面
        if (pTarget.Base)
        {
            GameObject objNew = GameObject.Instantiate(pTarget.gameObject) as GameObject;
            objNew.transform.parent = tranCodeRoot;
            UIItem_MyBlockly pNewItem = objNew.GetComponent<UIItem_MyBlockly>();
            RectTransform rtNew = objNew.gameObject.GetComponent<RectTransform>();
            if (pTarget.m_emBlockly == EM_BlocklyType.emBT_Var || pTarget.m_emBlockly == EM_BlocklyType.emBT_Judge)
            {
                rtNew.anchorMin = new Vector2(0, 0.5f);
                rtNew.anchorMax = new Vector2(0, 0.5f);
            }
            else
            {
                rtNew.anchorMin = new Vector2(0, 1.0f);
                rtNew.anchorMax = new Vector2(0, 1.0f);
            }

            pNewItem.Base = false;
            pNewItem.InitData(OnDragBegin, OnDragging, OnDragEnd, OnBlockClick);
            objDrag = objNew;
        }
        else
        {
            objDrag = pTarget.gameObject;
        }
        objDrag.transform.SetAsFirstSibling();
        //此处先将本身父节点的block列表清空
        UIItem_MyBlockly pDragBlockly = objDrag.GetComponent<UIItem_MyBlockly>();
        if (pDragBlockly.BlocklyParent != null)
        {
            pDragBlockly.BlocklyParent.ClearCurDrag(pDragBlockly.EventAreaType);
            if (pDragBlockly.NodeParent != null)
            {
                pDragBlockly.NodeParent.UpdateLinkHeight();
            }
        }
    }

    void OnDragging(PointerEventData eventData, UIItem_MyBlockly pTarget)
    {
        SetPosition(eventData, objDrag);
    }

    /// <summary>
    /// A drop outside objOperateArea destroys the block, including a fresh clone. Inside the area,
    /// a recorded target whose area mask accepts the block type takes it through MultiLogic.
    /// Otherwise the block is left at the pointer under tranCodeRoot. The recorded target is
    /// cleared only when one was set.
    /// </summary>
    void OnDragEnd(PointerEventData eventData, UIItem_MyBlockly pTarget)
    {
        objDrag.transform.SetAsLastSibling();
        RectTransform rtRect = objOperateArea.GetComponent<RectTransform>();
        if (RectTransformUtility.RectangleContainsScreenPoint(rtRect, eventData.position))
        {
            if (pLogicTarget != null && curRect != null)
            {
                Debug.Log("OK!");
                CCheckEventArea pArea =  curRect.GetComponent<CCheckEventArea>();
                UIItem_MyBlockly pDragBlockly = objDrag.GetComponent<UIItem_MyBlockly>();
                if (CheckBlockly(pArea.emBlockly,pDragBlockly.m_emBlockly))
                {
                    pArea.pParentBlockly.MultiLogic(pArea.pParentBlockly.BlocklyParent, pDragBlockly, pArea.emEventAreaType);

                }
                else
                {
                    SetPosition(eventData, objDrag);
                    objDrag.transform.parent = tranCodeRoot;
                }
                pLogicTarget = null;
                curRect = null;
            }
            else
            {
                SetPosition(eventData, objDrag);
                objDrag.transform.parent = tranCodeRoot;
            }
        }
        else
        {
            Destroy(objDrag);
            objDrag = null;
        }
    }

    /// <summary>
    /// The block that copy and delete act on. Clicking a block selects it and disarms copying, so
    /// Shift+C must be pressed again.
    /// </summary>
    UIItem_MyBlockly pCurSelected;
    void OnBlockClick(PointerEventData eventData,UIItem_MyBlockly pTarget)
    {
        bCanCopy = false;
        pCurSelected = pTarget;
    }

    bool CheckBlockly(EM_BlocklyType emAreaMask,EM_BlocklyType emBlockType)
    {
        // The area's type is a mask with bit i set for each block type i it accepts; block types
        // are the sequential values 0 to 4. With area 0b0110 a block of type 1 or 2 fits, and a
        // block of type 0 or 3 is rejected.
        return ((int)emAreaMask & (1 << (int)emBlockType)) != 0;
    }
    #endregion
    /// <summary>
    /// Records the block and rectangle to use as the drop target. They stay set until a drop inside
    /// the operate area uses and clears them.
    /// </summary>
    public void SetLogicTarget(UIItem_MyBlockly pTarget, RectTransform _rt)
    {
        pLogicTarget = pTarget;
        curRect = _rt;
        Debug.Log("sss: " + pLogicTarget);
    }

    void OnPointerEnter(PointerEventData eventData, UIItem_MyBlockly pTarget)
    {

    }

    void OnPointerExit(PointerEventData eventData, UIItem_MyBlockly pTarget)
    {

    }

    #region Guider
    /// <summary>
    /// Guide overlay: a title per step, close and next buttons, and mask images shown in turn.
    /// </summary>
    public GameObject objGuider;
    public Text m_TextTitle;
    public Text m_TextInfoTitle;
    public Text m_TextInfo;
    public Text m_TextHint;
    public Button m_ButtonCloseGuider;
    public Button m_ButtonNext;
    public Text m_TextCodeGuider;
    public Text m_TextChangeGuider;
    public Text m_TextAttrGuider;

    /// <summary>
    /// The current guide step. Steps 0 to 4 show a text, and any higher value ends the guide.
    /// </summary>
    int iIndex = 0;
	Image imaCurImage;

    /// <summary>
    /// Clears the game manager's guide flag, so the next OpenLogic keeps the overlay hidden.
    /// </summary>
    void OnClick_CloseGuider()
    {
        objGuider.SetActive(false);
        CGameMgr.Instance.Guider = false;
    }

    /// <summary>
    /// Hides the previous mask, shows lstMask[iIndex] on top if it exists, then moves to the next
    /// step. From step 0, a click shows mask 0 and moves to step 1, so mask i goes with step i + 1.
    /// </summary>
    void OnClick_NextGuider()
    {
		if (imaCurImage != null) {
			imaCurImage.gameObject.SetActive (false);
		}
		if (iIndex < lstMask.Count) {
			imaCurImage = lstMask [iIndex];
			imaCurImage.gameObject.SetActive (true);
			imaCurImage.GetComponent<RectTransform> ().SetAsLastSibling ();
		}
        iIndex++;
        SetGuiderInfo();
    }

    /// <summary>
    /// Steps 1 to 3 also open the Code, View and Change options in turn. Any step from 5 on hides
    /// the overlay and calls if_update_Info.
    /// </summary>
    void SetGuiderInfo()
    {
        Debug.Log("iIndex: " + iIndex);
        switch (iIndex)
        {
            case 0:
                m_TextInfoTitle.text = CommonDefine.GetText(10103);
                m_TextInfoTitle.gameObject.SetActive(true);
                m_TextInfo.gameObject.SetActive(false);
                break;
            case 1:
                m_TextInfoTitle.text = CommonDefine.GetText(10104);
                m_TextInfoTitle.gameObject.SetActive(true);
                m_TextInfo.gameObject.SetActive(false);
                OnClick_ChooseOption(EM_OptionType.emOT_Code);
                break;
            case 2:
                m_TextInfoTitle.text = CommonDefine.GetText(10106);
                m_TextInfoTitle.gameObject.SetActive(true);
                m_TextInfo.gameObject.SetActive(false);
                OnClick_ChooseOption(EM_OptionType.emOT_View);
                break;
            case 3:
                m_TextInfoTitle.text = CommonDefine.GetText(10108);
                m_TextInfoTitle.gameObject.SetActive(true);
                m_TextInfo.gameObject.SetActive(false);
                OnClick_ChooseOption(EM_OptionType.emOT_Change);
                break;
            case 4:
                m_TextInfoTitle.text = CommonDefine.GetText(10102);
                m_TextInfoTitle.gameObject.SetActive(true);
                m_TextInfo.gameObject.SetActive(false);
                break;
            default:
                objGuider.SetActive(false);
                httpDataHelper.instance.if_update_Info();
                break;
        }
    }
    #endregion


	/// <summary>
	/// Mask images shown one at a time by OnClick_NextGuider, in list order.
	/// </summary>
	public List<Image> lstMask = new List<Image>();
    /// <summary>
    /// Both arrays are indexed by EM_BlocklyType value: button i opens panel i.
    /// </summary>
    public Button[] arrBlockly = new Button[5];
    public GameObject[] arrTargetPanel = new GameObject[5];

    /// <summary>
    /// Paste offset counter and copy-armed flag used by Update's Shift+C and Shift+V handling.
    /// </summary>
    int iCopyIndex = 0;
    bool bCanCopy = false;



    /// <summary>
    /// Played on loop each time OpenLogic runs, after all other music is stopped.
    /// </summary>
    public CAudioManager.CAudioSlottInfo BackgroundClip;
}
