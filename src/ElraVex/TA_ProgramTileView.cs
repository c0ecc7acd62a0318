/*
 * Shows the available actions as tiles and lets them be dragged into the program view. Start
 * builds one hidden, non-raycasting preview tile. Item components forward their drag events here,
 * the preview follows the pointer, and a drop over any ActionEditor asks the program view to
 * create the action at the object under the pointer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EvraNor.VMEditor;
using static EvraNor.VMAction.ActionFactory;
using EvraNor.VMAction;

namespace ElraVex
{
    public class TA_ProgramTileView : UIWidgets.TileView<TA_ProgramListViewItemComponent, ActionInfo>
    {
        /// <summary>
        /// Appends the non-null entries to DataSource without clearing it, so assigning twice adds
        /// duplicates.
        /// </summary>
        public List<ActionInfo> ResourceData
        {
            set
            {
                foreach (var info in value)
                {                            
                    if (info != null)
                        DataSource.Add(info);
                }
            }
        }

        [System.NonSerialized]
        public TA_ProgramView editPanel;
        public TA_ProgramListViewItemComponent dragItem;

        public override void Start()
        {
            base.Start();

            // The preview is parented to the object named EditorUIRoot with a centered pivot, so
            // it sits centered on the pointer. Its graphics ignore raycasts, so pointerEnter on
            // drop reports what lies beneath it.
            dragItem = Instantiate(DefaultItem);
            dragItem.transform.SetParent(GameObject.Find("EditorUIRoot").transform, false);
            var rect = dragItem.GetComponent<RectTransform>();
            rect.pivot = Vector2.one * 0.5f;
            var graphics = dragItem.GetComponentsInChildren<Graphic>();
            foreach (var g in graphics)
            {
                g.raycastTarget = false;
            }
            dragItem.gameObject.SetActive(false);
        }

        public override void OnEnable()
        {
            base.OnEnable();
        }

        void OnDisable()
        {

        }

        protected override void SetData(TA_ProgramListViewItemComponent component, ActionInfo item)
        {
            component.SetData(item, this);
        }

        public void OnBeginDrag(PointerEventData eventData, ActionInfo itemData)
        {
            dragItem.gameObject.SetActive(true);
            // A null tile view stops the preview from forwarding drags on its own.
            dragItem.SetData(itemData, null);
            OnDrag(eventData);
        }
        public void OnDrag(PointerEventData eventData)
        {
            dragItem.transform.position = new Vector3(eventData.position.x, eventData.position.y, 0);
        }
        public void OnEndDrag(PointerEventData eventData, ActionInfo itemData)
        {
            dragItem.gameObject.SetActive(false);
            // Nothing is created when the pointer is over no object or over an object with no
            // ActionEditor above it.
            if (eventData.pointerEnter == null)
                return;
            var component =  eventData.pointerEnter.GetComponentInParent<ActionEditor>();
            if(component != null)
            {
                if (editPanel == null)
                {
                    editPanel = TA_EditorApplication.GetWindow(EditorWindowType.ProgramView) as TA_ProgramView;
                }
                if (editPanel != null)
                {
                    editPanel.CreateAction(itemData, eventData.pointerEnter);
                }
            }

        }
    }
}
