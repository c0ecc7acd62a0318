/*
 * Builds one read-only tab per audio tag from the resource manager's audio list. LoadTabs groups
 * resources by TagNameKey, and Start spawns a tile view per group, titled with the localized tag.
 * The tab array is assigned before base.Start so the base class sees it, and the side menu is then
 * opened. ShowSideMenu toggles the container and turns the toggle icon to 0 degrees when open and
 * 90 when closed.
 */
using UnityEngine;
using UIWidgets;
using System.Collections.Generic;
using UnityEngine.UI;
using ElraVex;

public class TA_AudioResouceSubviewTabs : UIWidgets.Tabs
{
    public GameObject AudioTabGOPrefab;
    public Transform contentRoot;
    public Image toggleImg;

    Dictionary<string, List<TA_ExportToEditorResourceData>> tabsData;
    public override void Start()
    {
        tabsData = new Dictionary<string, List<TA_ExportToEditorResourceData>>();
        LoadTabs();
        Tab[] tabObjects;
        // One slot per distinct tag; with no resource array the dictionary stays empty and no tabs
        // are built.
        tabObjects = new Tab[tabsData.Keys.Count];
        int j = 0;
        foreach (var item in tabsData)
        {
            tabObjects[j] = new Tab();
            var gotileView = TA_Helper.SpawnTabGameObject(contentRoot, AudioTabGOPrefab, tabObjects[j], TA_LocalizationManager.Instance.GetString(item.Key));
            gotileView.CanAdd = false;
            gotileView.ResourceData = item.Value;
            j++;
        }
        // Assigned before base.Start below so the base setup sees these tabs.
        TabObjects = tabObjects;

        _ShowSideMenu(true);

        base.Start();
    }

    //弹出背景音乐列表
    private void _ShowSideMenu(bool enable)
    {
        Container.gameObject.SetActive(enable);
        toggleImg.transform.eulerAngles = Vector3.forward * (Container.gameObject.activeSelf ? 0 : 90);
    }

    public void ShowSideMenu()
    {
        _ShowSideMenu(!Container.gameObject.activeSelf);
    }

    private void LoadTabs()
    {
        TA_ResouceDataArray dataarray = TA_Singleton<TA_ResourceManager>.Instance.ResourceArray;
        if (dataarray != null)
        {
            List<TA_ExportToEditorResourceData> audiodatas = new List<TA_ExportToEditorResourceData>();
            List<TA_ExportToEditorResourceData> allresdatas = new List<TA_ExportToEditorResourceData>(dataarray.GetAudioResArray());
            foreach (TA_ExportToEditorResourceData item in allresdatas)
            {
                // Null items and items without a tag are skipped, so every tab has a non-empty
                // key.
                if (item != null && !string.IsNullOrEmpty(item.TagNameKey))
                {
                    audiodatas.Add(item);
                    if (!tabsData.ContainsKey(item.TagNameKey))
                    {
                        tabsData.Add(item.TagNameKey, new List<TA_ExportToEditorResourceData>());
                    }
                    tabsData[item.TagNameKey].Add(item);
                }
            }
        }
    }
}
