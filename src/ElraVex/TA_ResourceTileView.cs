/*
 * Shows resource entries as tiles, with an optional add button. Assigning ResourceData rebuilds
 * DataSource with one item per non-null entry, and SetData hands each item to its tile component
 * for display. When the add button is present, it is moved back to the first sibling position on
 * every scroll update, and its clicks are reported through onAddClicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UIWidgets;
using System;
namespace ElraVex
{
    public class TA_ResourceTileView : TileView<TA_ResourceListViewItemComponent, TA_ResourceListViewItem>
    {
        public GameObject addButton;

        public bool CanAdd
        {
            // Reads false when no button is assigned, and setting the value then does nothing.
            get { return addButton != null && addButton.activeSelf; }
            set
            {
                if (addButton != null)
                {
                    addButton.SetActive(value);
                }
            }
        }

        private List<TA_ExportToEditorResourceData> m_resourceData;

        public List<TA_ExportToEditorResourceData> ResourceData
        {
            set
            {
                // Reference comparison: reassigning the same list instance skips the rebuild even
                // if its contents changed. Null entries are skipped; a null list leaves the view empty.
                if (m_resourceData != value)
                {
                    m_resourceData = value;
                    DataSource.Clear();
                    foreach (var res in m_resourceData ?? new List<TA_ExportToEditorResourceData>())
                    {
                        if (res != null)
                        {
                            var item = new TA_ResourceListViewItem();
                            item.Data = res;
                            DataSource.Add(item);
                        }
                    }
                }
                // Runs on every assignment, even of the same list, so the view always jumps back
                // to the top.
                ScrollRect.verticalNormalizedPosition = 1f;
            }
        }

        public Action<TA_ResourceTileView> onAddClicked;

        protected override void Awake()
        {
            base.Awake();
        }
        // Use this for initialization
        public override void Start()
        {
            base.Start();
        }
        protected override void OnScrollRectUpdate(Vector2 position)
        {
            base.OnScrollRectUpdate(position);
            // After the base update, the add button is put back at the first sibling position so
            // it stays ahead of the tiles.
            if (addButton != null)
            {
                addButton.transform.SetAsFirstSibling();
            }
        }

        public void OnAddClicked()
        {
            // Nothing happens if no handler is attached; the handler receives this view.
            if(onAddClicked != null)
            {
                onAddClicked(this);
            }
        }
        protected override void SetData(TA_ResourceListViewItemComponent component, TA_ResourceListViewItem item)
        {
            component.SetData(item);
        }
    }
}
