/*
 * Builds two tabs, built-in audio and the user's own audio. Only the second gets an add button
 * wired to an import, and when the import completes its tile view is refreshed from the manager's
 * imported list.
 */
using DG.Tweening;
using ElraVex;
using UIWidgets;
using UnityEngine;

public class TA_AudioResoureViewTabs : UIWidgets.Tabs
{
    public GameObject MineAudioTabGOPrefab;
    public GameObject AudioTabGOPrefab;

 public override void Start()
    {
        Tab[] tabObjects;
        tabObjects = new Tab[2];
        tabObjects[0] = new Tab();
        var gotileView = TA_Helper.SpawnTabGameObject(transform, AudioTabGOPrefab, tabObjects[0],TA_LocalizationManager.Instance.GetString("KEY_AUDIO_META_DATA"));
        tabObjects[1] = new Tab();
        var myrestileview = TA_Helper.SpawnTabGameObject(transform, MineAudioTabGOPrefab, tabObjects[1], TA_LocalizationManager.Instance.GetString("KEY_MY_AUDIO"));
        if (myrestileview != null)
        {
            myrestileview.CanAdd = true;
            myrestileview.onAddClicked = OnAddAudio;
            // The list is reassigned after each import instead of being updated in place.
            myrestileview.ResourceData = TA_AudioResourceManager.Instance.importedAudioData;
        }
        TabObjects = tabObjects;
        base.Start();

    }

    void OnAddAudio(TA_ResourceTileView view)
    {
        TA_AudioResourceManager.Instance.Import(() =>
        {
            view.ResourceData = TA_AudioResourceManager.Instance.importedAudioData;
        });
    }
}
