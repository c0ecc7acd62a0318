/*
 * A list option button that labels itself from its data and, when clicked, hands that same data to
 * the callback given in SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class UIItem_Option : MonoBehaviour
{
    public Button m_ButtonSelf;
    public Text m_UILabel_Name;

    private System.Action<object> m_fnCallBack;
    private object m_objData;

	// Use this for initialization
	void Start () 
    {
        m_ButtonSelf.onClick.AddListener(OnClick_Self);
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnClick_Self()
    {
        if (m_fnCallBack != null)
        {
            m_fnCallBack(m_objData);
        }
    }

    public void SetData(System.Action<object> _del, object _objData)
    {
        m_fnCallBack = _del;
        m_objData = _objData;

        // The label comes from a province name or a grade string. Any other data must be a string,
        // because the cast throws for other types.
        if (_objData is CTBLInfo.CProvinceCity)
        {
            CTBLInfo.CProvinceCity pInfo = _objData as CTBLInfo.CProvinceCity;
            m_UILabel_Name.text = pInfo.strProvinceName;
        }
        else if (_objData is CTBLInfo.CGrade)
        {
            CTBLInfo.CGrade pInfo = _objData as CTBLInfo.CGrade;
            m_UILabel_Name.text = pInfo.strGrade;
        }
        else
        {
            m_UILabel_Name.text = (string)_objData;
        }
    }
}
