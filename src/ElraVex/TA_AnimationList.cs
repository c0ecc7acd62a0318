/*
 * Shows the animation clips of the object selected in the editor as a tile list, and plays the
 * clip the user picks. The window subscribes to selection changes and asks TA_Helper for the
 * selected GameObject's animation names. It hands those names to the list view, which wraps each
 * one in an item and binds it to a tile that shows a localized label but keeps the raw clip name.
 * On selection, the window finds an Animation on the remembered object or its children and plays
 * the clip by that raw name.
 */
using System;
using System.Collections.Generic;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace ElraVex
{
    public class TA_AnimationItem
    {
        public string AnimName;
    }

    public class TA_AnimationItemComponent : ListViewItem
    {
        public Image AnimationImg;
        public Text AnimName;
        /// <summary>
        /// Raw clip name, kept apart from the localized label because GetClip in OnItemSelected
        /// needs the untranslated name.
        /// </summary>
        private string m_animName;
        public string AnimClipName
        {
            get
            {
                return m_animName;
            }
        }

        public void SetData(TA_AnimationItem item)
        {
            // A null item leaves the tile with whatever label and clip name it showed before.
            if (item != null)
            {
                AnimName.text = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetAnimName(item.AnimName);
                m_animName = item.AnimName;
            }
        }
    }

    public class TA_AnimationListView : TileView<TA_AnimationItemComponent, TA_AnimationItem>
    {
        public List<string> animList
        {
            set
            {
                // Each assignment replaces the whole list rather than appending, so stale names
                // from a previous selection never remain.
                DataSource.Clear();
                List<TA_AnimationItem> list = new List<TA_AnimationItem>();
                foreach (var item in value)
                {
                    TA_AnimationItem a = new TA_AnimationItem();
                    a.AnimName = item;
                    list.Add(a);
                }
                DataSource = list.ToObservableList();
            }
        }

        protected override void SetData(TA_AnimationItemComponent component, TA_AnimationItem item)
        {
            base.SetData(component, item);
            component.SetData(item);
        }
    }

    public class TA_AnimationWindow : TA_EditorWindow
    {
        public TA_AnimationListView AnimListView;
        private GameObject m_activeGO;

        protected override void AwakeOverride()
        {
            // Subscribed here and removed in OnDestroyOverride so the static event does not keep
            // calling a destroyed window.
            TA_EditorSelection.SelectionChanged += OnSelectionChanged;
        }

        protected override void OnDestroyOverride()
        {
            TA_EditorSelection.SelectionChanged -= OnSelectionChanged;
        }

        private void OnSelectionChanged(UnityEngine.Object[] objs)
        {
            // Selecting a non-GameObject object keeps the list visible but skips the refresh
            // below, so it still shows the previous object's names.
            AnimListView.gameObject.SetActive(TA_EditorSelection.activeObject != null);
            if (TA_EditorSelection.activeObject != null && TA_EditorSelection.activeGameObject != null)
            {
                // Remembered so clicks play on the object whose names are listed, even after the
                // list was built.
                m_activeGO = TA_EditorSelection.activeGameObject;
                List<string> animNames = TA_Helper.GetGameObjectAnimNames(TA_EditorSelection.activeGameObject);

                if (AnimListView != null)
                {
                    AnimListView.animList = animNames;
                }
            }
        }

        public void OnItemClicked()
        {

        }

        public void OnItemSelected(TA_AnimationItemComponent item)
        {
            Debug.Log("OnItemSelected name : " + item.AnimClipName);
            if (m_activeGO != null)
            {
                Animation anim = m_activeGO.GetComponent<Animation>();
                // Falls back to an Animation on a child when the object itself has none.
                if (anim == null) anim = m_activeGO.GetComponentInChildren<Animation>();
                if (anim != null)
                {
                    // Setting the default clip lets the argument-less Play() start the chosen
                    // clip.
                    anim.clip = anim.GetClip(item.AnimClipName);
                    anim.Play();
                }
            }
        }
    }
}
