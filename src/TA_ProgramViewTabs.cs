/*
 * Builds the program editor's side menu with one tab per type in the program config. Each tab's
 * tile view lists the VM actions that the config's action list marks as shown for that type. It is
 * linked to the program view window as its edit panel. As in the other side menus, TabObjects is
 * set and the menu opened before base.Start runs.
 */
using System.Linq;
using ElraVex;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using EvraNor;

public class TA_ProgramViewTabs : Tabs
{
    public GameObject ProgramTabGoPrefab;
    public Transform contentRoot;
    private const string COMMON_VENUE_NAME = "Common";
    public Image toggleImg;

    public override void Start()
    {
        var config = TA_MonoBehaviourSingleton<TA_ProgramManager>.Instance.programConfig;
        var actions = VM.instance.GetActionList();
        var tabs = new Tab[config.typeList.Count];
        int i = 0;

        // The foreach only counts the array's slots; i does the indexing, and each empty slot is
        // replaced with a new Tab.
        foreach (var tab in tabs)
        {
            tabs[i] = new Tab();
            var tab_view = SpawnTabGameObject(contentRoot, ProgramTabGoPrefab, tabs[i], TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(config.typeList[i].typeKey));
            // Action t is kept if some config entry a is shown, belongs to this tab's type and has
            // actionType equal to t.type. ToList() runs the filter at once, so the lambda's
            // captured i still holds this tab's index.
            tab_view.ResourceData = actions.Where(t => config.actionList.FindIndex(a =>
            {
                return a.show && a.type == config.typeList[i].type && t.type == a.actionType;
            }) >= 0).ToList();
            tab_view.editPanel = TA_EditorApplication.GetWindow(EditorWindowType.ProgramView) as TA_ProgramView;

            i++;
        }

        i++;

        TabObjects = tabs;
        _ShowSideMenu(true);
        base.Start();
    }

    private void _ShowSideMenu(bool enable)
    {
        Container.gameObject.SetActive(enable);
        // 0 degrees while the menu is open, 90 while it is closed.
        toggleImg.transform.eulerAngles = Vector3.forward * (Container.gameObject.activeSelf ? 0 : 90);
    }

    public void ShowSideMenu()
    {
        _ShowSideMenu(!Container.gameObject.activeSelf);
    }

    /// <summary>
    /// Instantiates the prefab under parent, keeping its local layout. It fills in the tab's name
    /// and object, and returns the prefab's TA_ProgramTileView, adding one if the prefab lacks it.
    /// </summary>
    public static TA_ProgramTileView SpawnTabGameObject(Transform parent, GameObject prefab, Tab tab,string name)
    {
        var obj = GameObject.Instantiate(prefab);
        obj.transform.SetParent(parent, false);
        tab.Name = name;
        tab.TabObject = obj;
        var component = obj.GetComponent<TA_ProgramTileView>();

        if (component == null)
        {
            component = obj.AddComponent<TA_ProgramTileView>();
        }

        return component;
    }
}
