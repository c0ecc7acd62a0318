/*
 * A judge block with value slots, in which attaching a block always replaces the current occupant,
 * whatever the slot type. The occupant is detached to the main menu's code root, offset by 20,20.
 * The new block is then parented here and placed on the slot's area rect, and the NodeParent it
 * inherits is asked to refresh heights.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class UIItem_MyBlockly_Var_Judge : UIItem_MyBlockly 
{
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
    public override void AddBaseChild(UIItem_MyBlockly _pChild, EM_EventAreaType emType = EM_EventAreaType.emEAT_Base)
    {
        UIItem_MyBlockly pChild = this.GetChildByType(emType);
        if (pChild != null)
        {
            base.DelChild(pChild);
            
            RectTransform rtChild = pChild.GetComponent<RectTransform>();
            UINode_MainMenu pNode = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;
            rtChild.transform.parent = pNode.tranCodeRoot;
            pChild.BlocklyParent = null;
            pChild.NodeParent = null;
            rtChild.position += new Vector3(20, 20, 0);
        }

        base.AddChild(_pChild);
        _pChild.BlocklyParent = this;
        // NodeParent is always inherited, so height changes propagate to the enclosing container
        // rather than to this block.
        _pChild.NodeParent = base.NodeParent;
        RectTransform rtSelf = _pChild.GetComponent<RectTransform>();
        // The area must exist for this type, because the next lines use it without a null check.
        RectTransform rtArea = this.GetCurRT(emType);
        rtSelf.position = rtArea.position;
        rtSelf.transform.parent = this.transform;
        rtArea.transform.SetAsLastSibling();
        
        if (_pChild.NodeParent != null)
        {
            _pChild.NodeParent.UpdateLinkHeight();
        }
    }
    private RectTransform GetCurRT(EM_EventAreaType emType)
    {
        if (emType != EM_EventAreaType.emEAT_Max)
        {
            // The index is the type's distance from emEAT_VJ01, so emEAT_VJ01 maps to the first
            // entry.
            int iIndex = (int)emType - (int)EM_EventAreaType.emEAT_VJ01;
            if (iIndex < this.rtLstInterEventArea.Count)
            {
                return this.rtLstInterEventArea[iIndex];
            }
        }
        return null;
    }
	#endregion
}
