/*
 * Dialog for choosing a scene background for a venue. SetVenueStaticData turns each non-null
 * background entry into a row with a localized name, and stores the close callback. OnItemSelected
 * records the chosen row and initializes that scene at once. Closing hides the dialog first and
 * then passes the last recorded selection, or null if none was made, to the callback.
 */
using System;
using System.Collections.Generic;
using ElraVex;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class TA_SceneChooserDialog : MonoBehaviour
{
    public Button CloseBtn;
    public TA_SceneChooseListView SceneBgListView;
    private TA_VenueStaticConfig m_curVenueStaticData;
    private TA_SceneChooseItem m_selectedData;
    private Action<TA_SceneChooseItem> ClosedAction;

    // Use this for initialization
    void Start () {
		
	}

    private void OnEnable()
    {
        if(CloseBtn != null)
        {
          CloseBtn.onClick.AddListener(OnCloseBtnClicked);
        }
    }

    private void OnDisable()
    {
        if (CloseBtn != null)
        {
            CloseBtn.onClick.RemoveListener(OnCloseBtnClicked);
        }
    }

    public void OnCloseBtnClicked()
    {
        // Hiding runs before the callback, so the callback sees the dialog already inactive.
        Show(false);
        if(ClosedAction != null)
        {
            // m_selectedData is not cleared by SetVenueStaticData, so a selection from an earlier
            // opening is still passed if nothing new was picked.
            ClosedAction.Invoke(m_selectedData);
        }
    }

    public void Show(bool show)
    {
        this.gameObject.SetActive(show);
    }

    public void SetVenueStaticData(TA_VenueStaticConfig sData, Action<TA_SceneChooseItem> closedAction)
    {
        m_curVenueStaticData = sData;
        ClosedAction = closedAction;
        // Entries are built in the venue list's order, skipping null entries, so row positions
        // follow the config without gaps.
        var dataLIst = new List<TA_SceneChooseItem>();
        foreach (var item in m_curVenueStaticData.VenueSceneBgItemList)
        {
            if(item != null)
            {
                TA_SceneChooseItem sceneChooseItem = new TA_SceneChooseItem();
                sceneChooseItem.BgItem = item;
                sceneChooseItem.SceneBgImgName = item.sceneBgThumbImgName;
                sceneChooseItem.SceneBgName = TA_LocalizationManager.Instance.GetString(item.SceneBgNameKey);
                dataLIst.Add(sceneChooseItem);
            }
        }

        if(SceneBgListView != null)
        {
           SceneBgListView.SetDataSource(dataLIst);
        }
    }

    public void OnItemSelected(TA_SceneChooseItemComponent itemComp)
    {
        Debug.Log("itemComp is " + itemComp + "  " + itemComp.Data.SceneBgImgName);
        // Selecting a row initializes the scene immediately; the close callback only reports which
        // item was chosen.
        m_selectedData = itemComp.Data;
        if(m_selectedData != null)
        {
            Debug.Log("OnItemClicked");
            TA_SceneManager.Instance.Init(m_selectedData.BgItem.SceneBgId);
        }
    }
}
