/*
 * Shows one view of a tab set and moves a cursor image onto the matching button; Start selects the
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectSceneView : MonoBehaviour
{
	public List<Transform> viewList = new List<Transform>();

	public List<Transform> buttonList = new List<Transform>();

	public Image cursorImg;

	private int _currentSelectView;

	private void Start()
	{
		SelectView(0);
	}

	/// <summary>
	/// viewList and buttonList are matched by index; an index outside buttonList throws
	/// ArgumentOutOfRangeException, and the cursor is placed at the button's origin.
	/// </summary>
	public void SelectView(int index)
	{
		_currentSelectView = index;
		for (int i = 0; i < viewList.Count; i++)
		{
			if (index == i)
			{
				viewList[i].gameObject.SetActive(true);
			}
			else
			{
				viewList[i].gameObject.SetActive(false);
			}
		}
		cursorImg.transform.SetParent(buttonList[index]);
		cursorImg.transform.localPosition = Vector3.zero;
	}
}
