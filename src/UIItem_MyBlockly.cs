/*
 * Implements one draggable block in a block-coding editor, and only forwards drag and click events
 * to the callbacks set through InitData. Blocks form a tree. Each block keeps a list of children
 * tagged by the event area they sit in, a BlocklyParent (the block it is attached to) and a
 * NodeParent copied from that block. MultiLogic and AddBaseChild place and reparent a dropped
 * child, and AddChild, DelChild and ClearCurDrag keep sizes in step. UpdateLinkHeight grows a
 * block to fit its VJ01 child and passes the change up the NodeParent chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UIItem_MyBlockly : MonoBehaviour
    , IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Button m_ButtonSelf = null;

    public RectTransform imgBaseEventArea = null;
    public RectTransform imgVJEventArea = null;

    public Action<PointerEventData, UIItem_MyBlockly> m_fnOnDragBegin = null;
    public Action<PointerEventData, UIItem_MyBlockly> m_fnOnDragging = null;
    public Action<PointerEventData, UIItem_MyBlockly> m_fnOnDragEnd = null;
    public Action<PointerEventData, UIItem_MyBlockly> m_fnOnPointerEnter = null;
    public Action<PointerEventData, UIItem_MyBlockly> m_fnOnPointerExit = null;
    public Action<PointerEventData, UIItem_MyBlockly> m_fnOnButtonClick = null;

    /// <summary>
    /// CalHeight takes BASE_HEIGHT off the rect height to find where the base event area sits.
    /// </summary>
    protected const int BASE_HEIGHT = 8;
    protected const int LINK_HEIGHT = 15;
    protected const int NORMAL_HEIGHT = 50;

    protected UIItem_MyBlockly pBlocklyParent = null;
    protected UIItem_MyBlockly pNodeParent = null;

    protected float m_fHeight;
    protected float m_fWidth;

    protected bool bBase = true;

    [EnumFlags]
    public EM_BlocklyType m_emBlockly = EM_BlocklyType.emBT_Max;
    protected List<UIItem_MyBlockly> lstBlocklyChildren = new List<UIItem_MyBlockly>();

    protected EM_EventAreaType emEventAreaType = EM_EventAreaType.emEAT_Max;

    /// <summary>
    /// Reference size of a VJ01 child; a larger child grows this block by the difference.
    /// </summary>
    protected Vector2 vecInitVJ = new Vector2(90, 30);
    /// <summary>
    /// Set in Init to the block's starting sizeDelta, which is the size it returns to when its VJ01
    /// child is removed.
    /// </summary>
    protected Vector2 vecInitBase = new Vector2();

    // Use this for initialization
    void Start () {
        Init();
    }

    protected virtual void Init()
    {
        CalHeight();

        var pRect = this.GetComponent<RectTransform>();
        // Captured once; UpdateLinkHeight and ClearCurDrag size the block relative to this value.
        vecInitBase = pRect.sizeDelta;

        m_ButtonSelf.onClick.AddListener(OnBlockClick);
    }

    // Update is called once per frame
    void Update () {

    }


    public float BlockHeight
    {
        get { return m_fHeight; }
    }

    public float BlockWidth
    {
        get { return m_fWidth; }
    }

    public bool Base
    {
        get { return bBase; }
        set { bBase = value; }
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("Begin");

        if(m_fnOnDragBegin != null)
        {
            m_fnOnDragBegin(eventData, this);
        }
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        Debug.Log("Dragging");

        if (m_fnOnDragging != null)
        {
            m_fnOnDragging(eventData, this);
        }
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("End");

        if (m_fnOnDragEnd != null)
        {
            m_fnOnDragEnd(eventData, this);
        }
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("Enter");
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("Exit");
    }

    public virtual void OnBlockClick()
    {
        if (m_fnOnButtonClick != null)
        {
            m_fnOnButtonClick(null, this);
        }
     
    }

    void SetPosition (PointerEventData eventData) {
        var pRect = this.gameObject.GetComponent<RectTransform>();

        Vector3 globalMousePos;
        // The block moves only if the screen point hits the rect's plane; otherwise it stays where
        // it is.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(pRect, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            pRect.position = globalMousePos;
        }
    }

    public void InitData(Action<PointerEventData, UIItem_MyBlockly> _delBegin,
        Action<PointerEventData, UIItem_MyBlockly> _delDragging,
        Action<PointerEventData, UIItem_MyBlockly> _delEnd,
        Action<PointerEventData, UIItem_MyBlockly> _delOnClick)
    {
        m_fnOnDragBegin = _delBegin;
        m_fnOnDragging = _delDragging;
        m_fnOnDragEnd = _delEnd;
        m_fnOnButtonClick = _delOnClick;
    }

    public virtual void CalHeight()
    {
        var pRect = this.transform.GetComponent<RectTransform>();
        Vector2 vecCur = pRect.sizeDelta;
        // Height excludes the base strip, e.g. a 50-high rect gives 42, and the base event area is
        // placed 42 below the block's position.
        m_fHeight = pRect.sizeDelta.y - BASE_HEIGHT;

        m_fWidth = pRect.sizeDelta.x;
        if (imgBaseEventArea != null)
        {
            Vector3 vecPos = imgBaseEventArea.position;
            vecPos.y = pRect.position.y - m_fHeight;
            imgBaseEventArea.position = vecPos;
        }
    }

    public UIItem_MyBlockly NodeParent
    {
        get { return pNodeParent; }
        set {
            pNodeParent = value;
            Debug.Log("yyy: " + this + " lll:" + value);
        }
    }

    public UIItem_MyBlockly BlocklyParent
    {
        get { return pBlocklyParent; }
        set { pBlocklyParent = value; }
    }

    public EM_EventAreaType EventAreaType
    {
        get { return emEventAreaType; }
        set { emEventAreaType = value; }
    }

    public void AddChild(UIItem_MyBlockly _pChild)
    {
        // Adding or removing a child always reruns the size pass up the NodeParent chain.
        lstBlocklyChildren.Add(_pChild);

        UpdateLinkHeight();
    }

    public void DelChild(UIItem_MyBlockly _pChild)
    {
        lstBlocklyChildren.Remove(_pChild);
        UpdateLinkHeight();
    }

    public virtual void UpdateLinkHeight()
    {
        // Only a VJ01 child changes this block's size; other children just trigger the upward
        // pass.
        UIItem_MyBlockly pVJ01 = GetChildByType(EM_EventAreaType.emEAT_VJ01);
        if (pVJ01 != null)
        {
            //计算用的是每个Block本身的大小
            float fChange = pVJ01.BlockHeight - vecInitVJ.y;
            float fChangeW = pVJ01.BlockWidth - vecInitVJ.x;

            RectTransform pRect = this.transform.GetComponent<RectTransform>();
            Vector2 vecCur = pRect.sizeDelta;
            // Size is the start size plus the child's growth, e.g. a VJ01 child with BlockWidth
            // 120 and BlockHeight 52 on a 200 x 80 base gives 230 x 102.
            vecCur = vecInitBase + new Vector2(fChangeW, fChange);
            pRect.sizeDelta = vecCur;

            RectTransform pRectVJ = pVJ01.GetComponent<RectTransform>();
            RectTransform pRectArea = imgVJEventArea;
            // The child is snapped to the VJ event area after the resize, and CalHeight then
            // re-places the base area for the new height.
            pRectVJ.position = pRectArea.position;

            CalHeight();
        }

        if (NodeParent != null)
        {
            NodeParent.UpdateLinkHeight();
        }
    }

    public UIItem_MyBlockly GetChildByType(EM_EventAreaType emType)
    {
        // Returns the first child with that area type, or null, so any later child with the same
        // type is never found.
        for(int i = 0; i < lstBlocklyChildren.Count; i++)
        {
            if(lstBlocklyChildren[i].EventAreaType == emType)
            {
                return lstBlocklyChildren[i];
            }
        }

        return null;
    }

    //将other的所有权转给this
    public virtual void AddBaseChild(UIItem_MyBlockly _pChild, EM_EventAreaType emType = EM_EventAreaType.emEAT_Base)
    {
        UIItem_MyBlockly pContain = GetChildByType(emType);
        if(pContain != null)
        {
            // A VJ slot holds one block. The old occupant is moved to the code root, detached from
            // both parents and shifted 20 units on x and y away from the new block.
            if (emType == EM_EventAreaType.emEAT_VJ01 || emType == EM_EventAreaType.emEAT_VJ02)
            {
                //自主操作定义的容器中现在有块。将容器中的块移动到code root下
                DelChild(pContain);
                RectTransform pContainerBlock = pContain.GetComponent<RectTransform>();
                UINode_MainMenu pMainMenuUI = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;

                //容器中的方块的parent变为Root
                pContainerBlock.transform.parent = pMainMenuUI.tranCodeRoot;
                pContain.BlocklyParent = null;
                pContain.NodeParent = null;

                pContainerBlock.position += new Vector3(20, 20, 0);

                //自己加入子组件
                AddChild(_pChild);
                //子组件的副父组件变为自己
                _pChild.BlocklyParent = this;
                // The child takes this block's NodeParent rather than this block, so its size
                // update goes straight to the enclosing node.
                _pChild.NodeParent = this.NodeParent;

                RectTransform pRect = _pChild.GetComponent<RectTransform>();
                RectTransform pRectArea = emType == EM_EventAreaType.emEAT_Base ? imgBaseEventArea : imgVJEventArea;
                pRect.position = pRectArea.position;
                pRect.transform.parent = this.transform;

                // Moves the base event area to the end of the sibling order so it is drawn above
                // the newly parented child.
                imgBaseEventArea.transform.SetAsLastSibling();

                if (_pChild.NodeParent != null)
                {
                    _pChild.NodeParent.UpdateLinkHeight();
                }
            }
            else
            {
                // For other slots, the new block is passed down to the occupant's base slot. This
                // recurses until it reaches a block with no base child, so the new block ends up
                // at the end of that chain.
                pContain.AddBaseChild(_pChild, EM_EventAreaType.emEAT_Base);
            }
        }
        else
        {
            //自己加入子组件
            AddChild(_pChild);
            //子组件的副父组件变为自己
            _pChild.BlocklyParent = this;
            _pChild.NodeParent = this.NodeParent;

            RectTransform pRect = _pChild.GetComponent<RectTransform>();
            // Base slots use imgBaseEventArea; every other type uses imgVJEventArea.
            RectTransform pRectArea = emType == EM_EventAreaType.emEAT_Base ? imgBaseEventArea : imgVJEventArea;
            pRect.position = pRectArea.position;
            pRect.transform.parent = this.transform;

            imgBaseEventArea.transform.SetAsLastSibling();

            if(_pChild.NodeParent != null)
            {
                _pChild.NodeParent.UpdateLinkHeight();
            }
        }
    }

    public void ClearCurDrag(EM_EventAreaType emType)
    {
        UIItem_MyBlockly pContain = GetChildByType(emType);
        if (pContain != null)
        {
            DelChild(pContain);
            // Only BlocklyParent is cleared; NodeParent is left as it was.
            pContain.BlocklyParent = null;

            // DelChild's pass no longer finds a VJ01 child and won't shrink the block, so the
            // start size is restored here.
            if(emType == EM_EventAreaType.emEAT_VJ01)
            {
                RectTransform pRect = this.GetComponent<RectTransform>();
                pRect.sizeDelta = vecInitBase;
                CalHeight();
            }
        }
    }

    public void MultiLogic(UIItem_MyBlockly pParent, UIItem_MyBlockly _pChild, EM_EventAreaType emType)
    {
        // The type is set on the child first, because GetChildByType matches on it once the child
        // is in a list.
        _pChild.emEventAreaType = emType;
        UIItem_MyBlockly pArea = GetChildByType(emType);
        if (pArea != null)
        {
            if(emType != EM_EventAreaType.emEAT_VJ01 && emType != EM_EventAreaType.emEAT_VJ02)
            {
                // For a non-VJ slot the dropped block is inserted between this block and the
                // occupant: e.g. if A holds B and C is dropped on A, the order becomes A, then C,
                // then B.
                DelChild(pArea);
            }

            // For VJ slots the occupant stays listed, so AddBaseChild moves it to the code root.
            AddBaseChild(_pChild, emType);

            if (emType != EM_EventAreaType.emEAT_VJ01 && emType != EM_EventAreaType.emEAT_VJ02)
            {
                _pChild.AddBaseChild(pArea, EM_EventAreaType.emEAT_Base);
            }
        }
        else
        {
            AddBaseChild(_pChild, emType);
        }
    }
}
