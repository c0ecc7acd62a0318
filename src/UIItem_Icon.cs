/*
 * Shows one selectable icon. A click passes the data object and this item to the callback given to
 * SetData. Head-icon data loads its picture through the game manager, or through the login manager
 * when no game manager exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using ElraVex;
using DG.Tweening;

//通用的图标选择模块
public class UIItem_Icon : MonoBehaviour {
    public Button m_ButtonSelf = null;
    public RawImage m_UISprite_Icon = null;

    /// <summary>
    /// Stays null until SetData runs, and a click does nothing while it is null.
    /// </summary>
    Action<object, UIItem_Icon> m_fnCallBack = null;
    object m_objData = null;

    // Use this for initialization
    void Start () {
        m_ButtonSelf.onClick.AddListener(OnClick_Self) ;
    }
	
	// Update is called once per frame
	void Update () {
    }

    void OnClick_Self()
    {
        if(m_fnCallBack != null)
        {
            m_fnCallBack(m_objData, this);
        }
    }

    public void SetData(Action<object, UIItem_Icon> _del, object _objData, UIItem_Icon pTarget)
    {
        m_fnCallBack = _del;
        m_objData = _objData;
        if (_objData is CTBLInfo.CHeadIcon)
        {
            var data = _objData as CTBLInfo.CHeadIcon;

            // The picture is loaded only while the RawImage has no texture, so a reused item keeps
            // its first picture.
            if (m_UISprite_Icon.texture == null)
            {
                if (CGameMgr.Instance != null)
                {
                    CGameMgr.Instance.SetHeadIcon(data.strIconName, m_UISprite_Icon);
                }
                else
                {
                    TA_MonoBehaviourSingleton< ClientLoginManager >.Instance.SetHeadIcon(data.strIconName, m_UISprite_Icon, null);
                }
            }
        }
    }
    
}
