/*
 * Holds the scene's UI panels in an array indexed by EM_UINode and exposes itself through a static
 * Instance for showing, hiding and fetching them.
 */
using UnityEngine;

public class UIMgr : MonoBehaviour 
{
    public UINode[] arrUIRoot = new UINode[7];
    public static UIMgr Instance = null;

	void Start () 
	{
        // Instance is only assigned in Start, so it is null for code that runs before this Start.
        Instance = this;
	}
	
	void Update () 
	{
	}

    public void ShowUI(EM_UINode emType, bool bShow, object _objData = null)
    {
        int index = (int)emType;
        // An out-of-range or unassigned entry is ignored, and the panel is activated before its
        // open hook runs.
        if (index < arrUIRoot.Length && arrUIRoot[index] != null)
        {
            arrUIRoot[index].gameObject.SetActive(bShow);
            if (bShow)
            {
                arrUIRoot[index].OpenLogic(_objData);
            }
            else
            {
                arrUIRoot[index].CloseLogic(_objData);
            }
        }
    }

    public UINode GetUI(EM_UINode emNode)
    {
        // This has no range check, unlike ShowUI.
        return arrUIRoot[(int)emNode];
    }
}
