/*
 * Shows one model or audio resource in a list view and lets the user drag it out. SetData fills in
 * the name, hover text, thumbnail or playing indicator. Through Init it also adds a
 * TA_DragDropSpawn for models or removes it otherwise. A model drag is handed to that spawner from
 * start to end. An audio drag creates a copy of this item that follows the pointer. The copy
 * raycasts to find a DropFieldEditor that accepts it, highlights that editor with OnOver and
 * OnOut, and drops onto it on release.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using EvraNor.VMEditor;
using ElraVex;

/// <summary>
/// Serializable wrapper around one resource's export data.
/// </summary>
[System.Serializable]
public class TA_ResourceListViewItem
{
	public TA_ExportToEditorResourceData Data;
}
public class TA_ResourceListViewItemComponent : UIWidgets.ListViewItem , IBeginDragHandler, IDragHandler,IEndDragHandler
{
    public Text Name;
    private string fullName;
    public Image ThumbnailImg;
    public Button AudioButton;

    public Image SoundImg;

    private string m_thumbnailImgPath;
    private TA_ResourceListViewItem m_itemData;
    public TA_ResourceListViewItem Data
    {
        get
        {
            return m_itemData;
        }
    }
    private TA_DragDropSpawn dragSpawn;

    private bool m_isAudio;
    private bool m_isModel;

    private TA_ResourceListViewItemComponent dragComponent;
    private DropFieldEditor lastEditor;
    private List<RaycastResult> resultList;
    private void RemoveDragSpawn()
    {
        // Unity's Destroy takes effect at the end of the frame, so the field is cleared straight
        // away.
        dragSpawn = gameObject.GetComponent<TA_DragDropSpawn>();
        if (dragSpawn != null)
            Destroy(dragSpawn);
        dragSpawn = null;
    }
    private void Init()
    {
        // Models reuse an existing spawner or add one, and audio entries remove it. With no data,
        // both flags and the spawner are reset. Data that is neither model nor audio leaves them
        // unchanged.
        if (m_itemData != null && m_itemData.Data != null)
        {
            if (m_itemData.Data.IsModel())
            {
                dragSpawn = gameObject.GetComponent<TA_DragDropSpawn>();
                if (dragSpawn == null)
                {
                    dragSpawn = gameObject.AddComponent<TA_DragDropSpawn>();
                }
                m_isModel = true;
            }
            else if (m_itemData.Data.IsAudio())
            {
                m_isAudio = true;
                RemoveDragSpawn();
            }
        }
        else
        {
            m_isAudio = false;
            m_isModel = false;
            RemoveDragSpawn();
        }
    }

    public void SetData(TA_ResourceListViewItem item)
    {
        m_itemData = item;
        Init();
        // A set ShowNameKey is localized. Otherwise the raw Name is shown.
        fullName = string.IsNullOrEmpty(item.Data.ShowNameKey) ? item.Data.Name : TA_LocalizationManager.Instance.GetString(item.Data.ShowNameKey);
        string name = fullName;
        // Names longer than 12 characters show their first 11 plus "...". A 15-character name
        // becomes 14 characters, and a 12-character name is shown whole.
        if (fullName.Length > 12)
        {
            name = fullName.Substring(0, 11) + "...";
        }
        this.Name.text = name;
        //將全名加入顯示squareGrid item對明是換行
        gameObject.DemandComponent<TA_ShowHoverText>().InitHoverGo(fullName);     

        if (AudioButton != null)//audo button
        {
            // The audio button shows the raw Name, not the localized one.
            AudioButton.gameObject.GetComponentInChildren<Text>().text = item.Data.Name;
        }

        m_thumbnailImgPath = item.Data.ThumbnailImgPath;
        if (item.Data.IsModel())
        {
            // A named thumbnail is loaded from Resources/ModelIcon. Without one, Raw assets get a
            // generic icon, and other models use a snapshot looked up by name.
            if (!string.IsNullOrEmpty(m_thumbnailImgPath))
            {
                this.ThumbnailImg.overrideSprite = Resources.Load<Sprite>("ModelIcon/" + m_thumbnailImgPath);
            }
            else
            {
                if (item.Data.assetType == AssetType.Raw.ToString())
                {
                    this.ThumbnailImg.overrideSprite = Resources.Load<Sprite>("ModelIcon/icon_common_model");
                }
                else
                {
                    this.ThumbnailImg.overrideSprite = TA_ModelResourceManager.Instance.GetSnapshot(item.Data.Name);
                }
            }
        }
        else if (item.Data.IsAudio())
        {
            // The playing indicator follows whether this exact data is playing, so it stays
            // correct when the item is refilled.
            var isplaying = TA_AudioManager.Instance.isPlayingData(item.Data);
            SoundImg.gameObject.SetActive(isplaying);
            if (isplaying)
            {
                TA_AudioManager.Instance.SetPlayingImage(SoundImg, m_itemData.Data);
            }
        }
    }

    public void OnPlayClicked()
    {
        // For audio, this toggles between stopping the current playback and loading the clip
        // asynchronously, then playing it with this item's indicator. Enum.Parse throws if
        // assetType is not an AssetType name.
        if (!m_itemData.Data.IsAudio()) return;
        if (TA_AudioManager.Instance.isPlayingData(m_itemData.Data))
        {
            TA_AudioManager.Instance.Stop();
            SoundImg.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("OnPlayerClicked");
            var resourceName = m_itemData.Data.Name;
            var assetType = (AssetType)System.Enum.Parse(typeof(AssetType),m_itemData.Data.assetType);
            TA_Singleton<TA_AudioResourceManager>.Instance.LoadAudioClip(resourceName, assetType, (name,audio) =>
            {
                TA_AudioManager.Instance.PlayAudioClip(audio,SoundImg,m_itemData.Data);
            });
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_isAudio = m_itemData.Data.IsAudio();
        m_isModel = m_itemData.Data.IsModel();

        if (m_itemData.Data.IsModel())
        {
            // This relies on Init having added the spawner for model data.
            dragSpawn.BeginSpawn(m_itemData.Data.Name, m_itemData.Data.ShowNameKey,(AssetType)System.Enum.Parse(typeof(AssetType), m_itemData.Data.assetType));
        }
        else if (m_isAudio)
        {
            if (TA_AudioManager.Instance.isPlayingData(m_itemData.Data))
            {
                TA_AudioManager.Instance.Stop();
                SoundImg.gameObject.SetActive(false);
            }

            //beginDrag
            dragComponent = (TA_ActionUtil.CreateDragObject(this.gameObject)).GetComponent<TA_ResourceListViewItemComponent>();
            dragComponent.SetData(this.Data);
            resultList = new List<RaycastResult>();                       
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (dragComponent != null)
        {
            dragComponent.transform.position = eventData.position;
        }
        // Model drags stop here and do no raycasting.
        if (resultList == null)
        {
            return;
        }
        resultList.Clear();
        // The first hit with an accepting DropFieldEditor among its ancestors wins. When the
        // target changes, OnOut goes to the old one and OnOver to the new one. Staying on the same
        // target repeats neither.
        EventSystem.current.RaycastAll(eventData, resultList);
        var hasNewResult = false;

        foreach (var result in resultList)
        {
            if (result.gameObject == null) continue;
            var editor = result.gameObject.GetComponentInParent<DropFieldEditor>();
            if (editor == null || !editor.IsAccepted(dragComponent)) continue;

            if (editor != lastEditor)
            {
                if (lastEditor != null)
                {
                    lastEditor.OnOut();
                }
                editor.OnOver();
                lastEditor = editor;
            }
            hasNewResult = true;
            break;
        }

        // When nothing under the pointer accepts the drag, the highlight is cleared.
        if (hasNewResult == false && lastEditor != null)
        {
            lastEditor.OnOut();
            lastEditor = null;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_itemData.Data.IsModel())
        {
            dragSpawn.CompleteSpawn();
        }

        // Clear drag.
        if (dragComponent != null)
        {
            // The highlighted editor receives the drop before the drag copy is destroyed.
            if (lastEditor != null)
            {
                lastEditor.OnDrop(dragComponent);
            }
            Destroy(dragComponent.gameObject);
        }

        // OnOut still follows a drop, and all drag state is reset for the next drag.
        if (lastEditor != null)
        {
            lastEditor.OnOut();
        }
        lastEditor = null;
        dragComponent = null;
        if (resultList != null)
            resultList.Clear();
        resultList = null;
    }
}
