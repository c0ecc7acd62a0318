/*
 * The failure result panel. Start fills its static labels and button captions from localized text
 * ids and wires the three buttons to their click handlers. setFailureData writes the best-grade,
 * history-grade and failure-reason values into their labels. Opening and closing add nothing to
 * the base behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UINode_Failure : UINode {

    public Text m_text_failure;
    public Text m_text_failureHead;
    public Text m_text_thisGrade;
    public Text m_text_hisGrade;
    public Text m_text_rank;
    public Text m_text_againNotice;

    public Button m_button_Performance_assembly;
    public Button m_button_Programming_debugging;        
    public Button m_button_back;       
    public Text m_INText_bestGrade;
    public Text m_INText_hisGrade;
    public Text m_INText_failureInfo;
	/// <summary>
	/// Start runs once on first activation, so captions and listeners are set once, however often
	/// the panel is reopened.
	/// </summary>
	void Start ()
    {
        m_text_failure.text = CommonDefine.GetText(900000);
        m_text_failureHead.text = CommonDefine.GetText(900001);
        m_text_thisGrade.text = CommonDefine.GetText(900002);
        m_text_hisGrade.text = CommonDefine.GetText(900003);
        m_text_rank.text = CommonDefine.GetText(900004);
        m_button_Performance_assembly.GetComponentInChildren<Text>().text = CommonDefine.GetText(900005);
        m_button_Performance_assembly.onClick.AddListener(OnClick_assembly);
        m_button_Programming_debugging.GetComponentInChildren<Text>().text = CommonDefine.GetText(900006);
        m_button_Programming_debugging.onClick.AddListener(OnClick_debugging);
        m_text_againNotice.text = CommonDefine.GetText(900007);
        m_button_back.GetComponentInChildren<Text>().text = CommonDefine.GetText(900008);
        m_button_back.onClick.AddListener(OnClick_back);
	}

    public override void OpenLogic(object objData)
    {
        base.OpenLogic(objData);
    }

    public override void CloseLogic(object objData)
    {
        base.CloseLogic(objData);
    }

    /// <summary>
    /// The values are shown as given, with no formatting applied.
    /// </summary>
    public void setFailureData(string bestGrade, string hisGrade, string failureInfo)
    {
        m_INText_bestGrade.text = bestGrade;
        m_INText_hisGrade.text = hisGrade;
        m_INText_failureInfo.text = failureInfo;
    }
}
