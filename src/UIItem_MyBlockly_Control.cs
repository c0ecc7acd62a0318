/*
 * Lays out a control-flow block whose inner slots hang below a header (rtBase) and whose base slot
 * sits at its bottom. The three lists are parallel, one entry per inner slot, and slot i in the
 * lists serves the area type whose value is i+1. UpdateLinkHeight sizes each link strip to the
 * height of the chain of blocks attached in that slot. It then calls CalHeight, which stacks links
 * and nodes downward, moves attached children onto their area rects and places the base area.
 * AddBaseChild attaches a block to a slot and finishes by asking the block's NodeParent to refresh
 * heights, which restarts this layout pass.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class UIItem_MyBlockly_Control : UIItem_MyBlockly 
{
	public RectTransform rtBase;
	public List<RectTransform> rtLstLink = new List<RectTransform>();
	public List<RectTransform> rtLstNode = new List<RectTransform>();
	public List<RectTransform> rtLstInterEventArea = new List<RectTransform>();

	// Use this for initialization
	void Start () 
	{
		Init();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	#region 特殊处理
	/// <summary>
	/// Runs the base update first, then resizes the link strips for the area types with values 1
	/// and 2, skipping any beyond rtLstLink.Count. CalHeight must follow, because positions below
	/// depend on the new sizes.
	/// </summary>
	public override void UpdateLinkHeight()
	{
        base.UpdateLinkHeight();
		
        for(int i=1; i<=2; i++)
        {
            UIItem_MyBlockly pChild = this.GetChildByType((EM_EventAreaType)i);
            if (i-1 < rtLstLink.Count)
            {
                Vector2 v = rtLstLink[i-1].sizeDelta;
                if (pChild != null)
                {
                    v.y = LinkHeight(pChild);
                }
                else
                {
                    // An empty slot keeps a fixed minimum strip height, so the block never
                    // collapses to nothing.
                    v.y = NORMAL_HEIGHT;
                }
                rtLstLink[i-1].sizeDelta = v;
            }            
        }
        CalHeight();
	}
	/// <summary>
	/// Sums BlockHeight down the chain reached through each block's emEAT_Base slot. For example, a
	/// child of height 40 whose base child has height 30 and no base child of its own gives 70.
	/// </summary>
	private float LinkHeight(UIItem_MyBlockly _pChild)
	{
        float fHeight = 0;
        fHeight = _pChild.BlockHeight;
        UIItem_MyBlockly pChild = _pChild.GetChildByType(EM_EventAreaType.emEAT_Base);
        if (pChild != null)
        {
            return fHeight + LinkHeight(pChild);
        }
        return fHeight;
	}
	/// <summary>
	/// m_fHeight tracks how far below rtBase the next part starts, and the constant 15 is the
	/// overlap between stacked pieces. For example, header 60, link 40, node 30 gives: start 45,
	/// link top 45 below, node 85 below, then 45+40+30-15 = 100. rtLstNode and rtLstInterEventArea
	/// must be at least as long as rtLstLink or the indexing throws.
	/// </summary>
	public override void CalHeight()
	{		
		m_fHeight = rtBase.sizeDelta.y - 15;
		
		// 下挂区域
		for(int i=0; i<rtLstLink.Count; i++)
		{
			Vector3 vLink = rtLstLink[i].position;
			vLink.y = rtBase.position.y-m_fHeight;
			rtLstLink[i].position = vLink;

			Vector3 vNode = rtLstInterEventArea[i].position;
			vNode.y = rtBase.position.y-m_fHeight;
			rtLstInterEventArea[i].position = vNode;
			
			Vector3 vEvent = rtLstNode[i].position;
			// The node sits under its link strip, so a taller attached chain pushes the node down.
			vEvent.y = vLink.y - rtLstLink[i].sizeDelta.y;
			rtLstNode[i].position = vEvent;
            
            EM_EventAreaType emEventAreaType = (EM_EventAreaType)(i+1);
            UIItem_MyBlockly pChild = this.GetChildByType(emEventAreaType);
            if (pChild != null)
            {
                RectTransform rtChild = pChild.GetComponent<RectTransform>();
                // The child is moved onto the slot's area rect each pass, so attached blocks
                // follow layout changes.
                RectTransform rtParent = this.GetCurRT(emEventAreaType);
                rtChild.position = rtParent.position;
            }
            
			m_fHeight = m_fHeight + rtLstLink[i].sizeDelta.y + rtLstNode[i].sizeDelta.y - 15;                       
        }
        
		// 上挂区域
        Vector3 vBase = imgBaseEventArea.position;
        // Continuing the example, m_fHeight 100 puts the base area 107 below the top of rtBase.
        vBase.y = rtBase.position.y - m_fHeight - 15 + 8;
        imgBaseEventArea.position = vBase;
        
        // Moving the base child makes any chain hung below this block follow the new bottom edge.
        UIItem_MyBlockly pNodeChild = this.GetChildByType(EM_EventAreaType.emEAT_Base);
        if (pNodeChild != null)
        {
            RectTransform rtChild = pNodeChild.GetComponent<RectTransform>();
            rtChild.position = imgBaseEventArea.position;
        }
	}
    
    /// <summary>
    /// Slots whose type is emEAT_VJ01 or emEAT_VJ02 hold one block, so a new one evicts the old.
    /// For other occupied slots, the new block is handed to the occupant's base slot, so it chains
    /// beneath instead of replacing it.
    /// </summary>
    public override void AddBaseChild(UIItem_MyBlockly _pChild, EM_EventAreaType emType = EM_EventAreaType.emEAT_Base)
    {
        UIItem_MyBlockly pChild = this.GetChildByType(emType);
        if (pChild != null)
        {
            if (emType == EM_EventAreaType.emEAT_VJ01 || emType == EM_EventAreaType.emEAT_VJ02)
            {
                // The evicted block is unlinked, reparented to the main menu's code root, and
                // shifted by 20,20 so it lands beside its old spot.
                base.DelChild(pChild);
                RectTransform rtChild = pChild.GetComponent<RectTransform>();
                UINode_MainMenu pNode = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;
                rtChild.transform.parent = pNode.tranCodeRoot;
                pChild.BlocklyParent = null;
                pChild.NodeParent = null;
                rtChild.position += new Vector3(20, 20, 0);

                base.AddChild(_pChild);
                _pChild.BlocklyParent = this;
                if (emType != EM_EventAreaType.emEAT_Base && emType != EM_EventAreaType.emEAT_Max)
                {
                    _pChild.NodeParent = this;
                }
                else
                {
                    _pChild.NodeParent = base.NodeParent;
                }
                RectTransform rtSelf = _pChild.GetComponent<RectTransform>();
                // emEAT_VJ01 uses imgVJEventArea rather than the list lookup in GetCurRT.
                RectTransform rtArea = emType == EM_EventAreaType.emEAT_VJ01 ? imgVJEventArea : this.GetCurRT(emType);
                // A null area, from emEAT_Max or a short list, leaves the block's position and
                // parent unchanged.
                if (rtArea)
                {
                    rtSelf.position = rtArea.position;
                    rtSelf.transform.parent = this.transform;
                    // Moving the area rect last among its siblings draws it after, and so above,
                    // the newly parented child.
                    rtArea.transform.SetAsLastSibling();
                }
                
                if (_pChild.NodeParent != null)
                {
                    _pChild.NodeParent.UpdateLinkHeight();
                }
            }
            else
            {
                // The call recurses through the occupant, so the new block ends up below the
                // existing chain.
                pChild.AddBaseChild(_pChild, EM_EventAreaType.emEAT_Base);
            }
            
        }
        else
        {
            base.AddChild(_pChild);
            _pChild.BlocklyParent = this;
            // Blocks in inner slots report heights to this block, while blocks in the base slot
            // share this block's NodeParent, because they extend the same outer chain.
            if (emType != EM_EventAreaType.emEAT_Base && emType != EM_EventAreaType.emEAT_Max)
            {
                _pChild.NodeParent = this;
            }
            else
            {
                _pChild.NodeParent = base.NodeParent;
            }
            RectTransform rtSelf = _pChild.GetComponent<RectTransform>();
            RectTransform rtArea = emType == EM_EventAreaType.emEAT_VJ01 ? imgVJEventArea : this.GetCurRT(emType);
            if (rtArea)
            {
                rtSelf.position = rtArea.position;
                rtSelf.transform.parent = this.transform;
                rtArea.transform.SetAsLastSibling();
            }
            
            if (_pChild.NodeParent != null)
            {
                // This triggers the height and layout pass on the container that owns the slot.
                _pChild.NodeParent.UpdateLinkHeight();
            }
        }
    }
    /// <summary>
    /// Maps emEAT_Base to imgBaseEventArea and other types to rtLstInterEventArea[value-1], so
    /// value 2 gives index 1. It returns null for emEAT_Max or an index past the list.
    /// </summary>
    private RectTransform GetCurRT(EM_EventAreaType emType)
    {
        if(emType == EM_EventAreaType.emEAT_Base)
            return imgBaseEventArea;
        
        if (emType != EM_EventAreaType.emEAT_Max)
        {
            int iIndex = (int)emType - 1;
            if (iIndex < this.rtLstInterEventArea.Count)
            {
                return this.rtLstInterEventArea[iIndex];
            }
        }
        return null;
    }
	#endregion
}
