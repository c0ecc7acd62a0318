/*
 * A part icon tile for selection. A click reports its data and itself to the callback, and the
 * select marker is toggled from outside. Hovering for 0.5 s (fTimer) triggers the enter callback
 * through the Update timer, while leaving cancels the timer and calls the exit callback at once.
 * SetData must run before any pointer event, because both hover callbacks are invoked without null
 * checks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class UIItem_PartDetail : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public Button m_ButtonSelf;
    public Image m_UISprite_Base;
    public Image m_UISpriteIcon;
    public Image m_UISpriteSelect;
    public Text m_TextName;

    public Transform tranInfoPos;

    private System.Action<object, UIItem_PartDetail> m_fnCallBack;
    private object m_objData;

    private System.Action<object, UIItem_PartDetail> m_fnOnPointerEnter;
    private System.Action<object, UIItem_PartDetail> m_fnOnPointerExit;

    /// <summary>
    /// bTimer is set while the pointer is over the tile, and fStart counts the seconds of hover so
    /// far.
    /// </summary>
    private bool bTimer = false;
    private float fStart = 0.0f;
    private float fTimer = 0.5f;

    // Use this for initialization
    void Start()
    {
        m_ButtonSelf.onClick.AddListener(OnClick_Choose);

        m_UISpriteSelect.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateInfo();
    }

    void OnClick_Choose()
    {
        if (m_fnCallBack != null)
        {
            m_fnCallBack(m_objData, this);
        }
    }

    public void SelectState(bool bSelect)
    {
        m_UISpriteSelect.gameObject.SetActive(bSelect);
    }

    public void SetData(System.Action<object,UIItem_PartDetail> _delEnter, System.Action<object, UIItem_PartDetail> _delExit, System.Action<object, UIItem_PartDetail> _del, object _objData, UIItem_PartDetail pTarget)
    {
        m_fnOnPointerEnter = _delEnter;
        m_fnOnPointerExit = _delExit;
        m_fnCallBack = _del;
        m_objData = _objData;
        CTBLInfo.CPartDetail pInfo = m_objData as CTBLInfo.CPartDetail;

        m_TextName.text = CommonDefine.GetText(pInfo.iName);
        Sprite pSprite = Resources.Load<Sprite>(pInfo.strPartIconPath);
        m_UISpriteIcon.sprite = pSprite;
        m_UISpriteIcon.gameObject.SetActive(true);
        m_UISpriteIcon.SetNativeSize();
        RectTransform rtIcon = m_UISpriteIcon.gameObject.GetComponent<RectTransform>();
        if (rtIcon != null)
        {
            // The icon is shown at 80% of its native sprite size, so a 100x100 sprite becomes
            // 80x80.
            rtIcon.sizeDelta *= 0.8f;
        }
    }

    void UpdateInfo()
    {
        if (bTimer)
        {
            fStart += Time.deltaTime;
            // The enter callback fires once per hover, because the timer stops after it.
            if (fStart >= fTimer)
            {
                m_fnOnPointerEnter(m_objData, this);
                bTimer = false;
                fStart = 0.0f;
            }
        }
    }
    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        bTimer = true;
        fStart = 0.0f;
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        bTimer = false;
        fStart = 0.0f;

        // The exit callback runs even when the hover ended before the enter callback fired.
        m_fnOnPointerExit(m_objData, this);
    }
}
