/*
 * Builds a two-tab resource panel at start: a tab keyed KEY_SCENE_META_DATA and a My Models tab
 * that lists imported models and can add new ones through the model import flow.
 */
using UnityEngine;
using ElraVex;

public class TA_ResoureViewTabs : UIWidgets.Tabs {

    public GameObject MineModelTabGOPrefab;
    public GameObject ModelTabGOPrefab;
    
    public override void Start()
    {
       
        var tabs = new UIWidgets.Tab[]{ new UIWidgets.Tab(), new UIWidgets.Tab() };


        TA_Helper.SpawnTabGameObject(transform, ModelTabGOPrefab, tabs[0], TA_LocalizationManager.Instance.GetString("KEY_SCENE_META_DATA"));
        TA_ResourceTileView view = TA_Helper.SpawnTabGameObject(transform, MineModelTabGOPrefab, tabs[1], TA_LocalizationManager.Instance.GetString("KEY_TAG_MY_MODEL"));
        // Only the imported-models view gets add support and the registry list.
        if (view != null)
        {
            view.CanAdd = true;
            view.ResourceData = TA_Singleton<TA_ModelResourceManager>.Instance.importedModelList;
            view.onAddClicked = OnAddModel;
        }
        // The tabs are assigned before base.Start runs.
        TabObjects = tabs;
        base.Start();
    }

    void OnAddModel(TA_ResourceTileView view)
    {
        TA_ModelResourceManager.Instance.Import(() =>
        {
            // Refreshes the view with a new list from the registry once an import finishes; a
            // cancelled import never calls this.
            view.ResourceData = TA_Singleton<TA_ModelResourceManager>.Instance.importedModelList;
        });
    }

}
