/*
 * Builds a side menu with one read-only tab per model tag. LoadTabs groups every model with a
 * non-empty TagNameKey into tabsData. Start creates a Tab and a spawned tile view for each group,
 * labelled with the localized tag key. It assigns the tabs, opens the side menu and only then runs
 * base.Start. ShowSideMenu toggles the menu and rotates the toggle image to match.
 */
using System.Collections.Generic;
using ElraVex;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class TA_ModelResouceSubviewTabs : Tabs
{
    public GameObject ModelTabGOPrefab;
    public Transform contentRoot;
    public Image toggleImg;

    private Dictionary<string,List<TA_ExportToEditorResourceData>> tabsData;

    public override void Start()
    {
        tabsData = new Dictionary<string, List<TA_ExportToEditorResourceData>>();
        LoadTabs();

        // One tab per distinct tag; if LoadTabs found nothing, the array is empty and no tab views
        // are spawned.
        var tabs = new Tab[tabsData.Keys.Count];
        int index = 0;

        foreach(var item in tabsData)
        {
            tabs[index] = new Tab();
            var view = TA_Helper.SpawnTabGameObject(contentRoot, ModelTabGOPrefab, tabs[index], TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(item.Key));
            view.CanAdd = false;
            view.ResourceData = item.Value;
            index++;
        }

        // TabObjects is assigned before base.Start() runs, so that call sees the filled array.
        TabObjects = tabs;
        _ShowSideMenu(true);
        base.Start();
    }

    private void _ShowSideMenu(bool enable)
    {
        Container.gameObject.SetActive(enable);
        // The icon sits at 0 degrees while the menu is open and at 90 degrees while it is closed.
        toggleImg.transform.eulerAngles = Vector3.forward * (Container.gameObject.activeSelf ? 0 : 90);
    }

    public void ShowSideMenu()
    {
        _ShowSideMenu(!Container.gameObject.activeSelf);
    }

    private void LoadTabs()
    {
        var resDataarry = TA_Singleton<TA_ResourceManager>.Instance.ResourceArray;
        // A null resource array leaves tabsData empty.
        if (resDataarry == null) return;

        var modelResList = new List<TA_ExportToEditorResourceData>();
        foreach(var modelData in resDataarry.GetModelResArray())
        {
            if(modelData != null && !string.IsNullOrEmpty(modelData.TagNameKey))
            {
               modelResList.Add(modelData);

                // Groups by tag: models tagged A, B, A give tab A with two entries and tab B with
                // one.
                if(!tabsData.ContainsKey(modelData.TagNameKey))
                {
                    tabsData.Add(modelData.TagNameKey, new List<TA_ExportToEditorResourceData>());
                }

                tabsData[modelData.TagNameKey].Add(modelData);
            }
        }

        Debug.Log(tabsData.Keys.Count);
    }
}
