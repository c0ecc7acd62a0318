/*
 * Reports which event area of a block the pointer is over: entering hands the parent block and
 * this area's RectTransform to the main menu UI as its logic target, and leaving clears that
 * target with nulls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CCheckEventArea : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public UIItem_MyBlockly pParentBlockly = null;
    [EnumFlags]
    public EM_BlocklyType emBlockly = EM_BlocklyType.emBT_Max;
    public EM_EventAreaType emEventAreaType = EM_EventAreaType.emEAT_Max;
	void Start () {
	}
	
	void Update () {
	}

    public virtual void OnPointerEnter(PointerEventData eventData) {
        Debug.Log("Enter");
        Debug.Log(this.gameObject.name);
        UINode_MainMenu pNodeMainMenu = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;
        RectTransform pRect = this.transform.GetComponent<RectTransform>();

        pNodeMainMenu.SetLogicTarget(pParentBlockly, pRect);
    }

    public virtual void OnPointerExit(PointerEventData eventData) {
        Debug.Log("Exit");
        UINode_MainMenu pNodeMainMenu = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;

        // Both values are cleared so no block or area stays set as the logic target after the
        // pointer leaves.
        pNodeMainMenu.SetLogicTarget(null, null);
    }
}
