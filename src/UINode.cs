/*
 * The base panel type, whose open and close hooks UIMgr.ShowUI calls after activating or
 * deactivating the panel's object.
 */
using UnityEngine;

public class UINode : MonoBehaviour {

	public UINode(){}
	
	public virtual void OpenLogic(object objData)
	{
		
	}

	public virtual void CloseLogic(object objData)
	{
		
	}
}
