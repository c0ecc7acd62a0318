/*
 * Shows a success panel. Start fills the fixed labels from the text table and hooks the share and
 * confirm buttons. OpenLogic calls CGameMgr.SetViewPoint after the base open step. setSuccessData
 * writes the current grade, best grade and message into their value fields.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UINode_SuccessInfo : UINode {

    public Text m_text_successHead;
    public Text m_text_thisGrade;
    public Text m_text_thisGradeIN;
    public Text m_text_hisBestGrade;
    public Text m_text_hisBestGradeIN;
    public Text m_text_successInfo;
    public Button m_button_share;
    public Button m_button_confirm;
    public Button m_button_shareWxFriends;
    public Button m_button_shareWxSpace;
    public Button m_button_shareQqFriends;
    public Button m_button_shareQqSpace;

    void Start()
    {
        m_text_successHead.text = CommonDefine.GetText(800000);
        m_text_thisGrade.text = CommonDefine.GetText(800001);
        m_text_hisBestGrade.text = CommonDefine.GetText(800002);
        // Each button's label is the first Text found on the button or its children, so a button
        // without one would throw here.
        m_button_share.GetComponentInChildren<Text>().text = CommonDefine.GetText(800003);
        m_button_share.onClick.AddListener(OnClick_share);
        m_button_confirm.GetComponentInChildren<Text>().text = CommonDefine.GetText(800004);
        m_button_confirm.onClick.AddListener(OnClick_confirm);
    }

    public override void OpenLogic(object objData)
    {
        base.OpenLogic(objData);
        CGameMgr.Instance.SetViewPoint();
    }

    public override void CloseLogic(object objData)
    {
        base.CloseLogic(objData);
    }

    /// <summary>
    /// The strings go into the value fields unchanged, with none of the CheckStrings pass the
    /// result panel applies.
    /// </summary>
    public void setSuccessData(string thisGrade, string hisBestGrade, string success)
    {
        this.m_text_thisGradeIN.text = thisGrade;
        this.m_text_hisBestGradeIN.text = hisBestGrade;
        this.m_text_successInfo.text = success;
    }
}
