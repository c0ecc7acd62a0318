/*
 * A part-category tab button that shows a localized name for its part type, swaps its base sprite
 * to show selection, and, when clicked, reports its data and itself to the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class UIItem_Part : MonoBehaviour
{
    public Button m_UIButton_Self;
    public Image m_UISprite_Base;
    public Text m_UILabel_Name;
    public Image m_UISpriteNormal;
    public Image m_UISpriteSelect;

    private System.Action<object, UIItem_Part> m_fnCallBack;
    private object m_objData;

	// Use this for initialization
	void Start () 
    {
        m_UIButton_Self.onClick.AddListener(OnClick_Choose);
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnClick_Choose()
    {
        if (m_fnCallBack != null)
        {
            m_fnCallBack(m_objData, this);
        }
    }

    public void SetSelectState(bool bSelect)
    {
        // The normal and select images serve only as sprite holders, and the chosen sprite is
        // copied into the base image.
        m_UISprite_Base.sprite = bSelect ? m_UISpriteSelect.sprite : m_UISpriteNormal.sprite;
    }

    public void SetData(System.Action<object, UIItem_Part> _del, object _objData, UIItem_Part pTarget)
    {
        m_fnCallBack = _del;
        m_objData = _objData;
        // The data must be a CTBLInfo.CPartDetail, because the as-cast gives null for anything
        // else and reading emPartType on null throws.
        CTBLInfo.CPartDetail pInfo = m_objData as CTBLInfo.CPartDetail;
        // Each part type maps to a fixed text id, and unlisted types get an empty label.
        switch (pInfo.emPartType)
        {
            case EM_PartDetail.emPD_Dipan:
                m_UILabel_Name.text = CommonDefine.GetText(10026);
                break;
            case EM_PartDetail.emPD_Luntai:
                m_UILabel_Name.text = CommonDefine.GetText(10027);
                break;
            case EM_PartDetail.emPD_Cheti:
                m_UILabel_Name.text = CommonDefine.GetText(10028);
                break;
            case EM_PartDetail.emPD_Engine:
                m_UILabel_Name.text = CommonDefine.GetText(10047);
                break;
            case EM_PartDetail.emPD_Turbine:
                m_UILabel_Name.text = CommonDefine.GetText(10048);
                break;
            case EM_PartDetail.emPD_Transmission:
                m_UILabel_Name.text = CommonDefine.GetText(10049);
                break;
            default:
                m_UILabel_Name.text = string.Empty;
                break;
        }
    }
}
