// Runtime-editor layer of the project: block drag forwarding.
using EvraNor.VMEditor;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElraVex
{
    /// <summary>
    /// On each block editor of the program: hands the block's drag events to the program panel,
    /// which moves a copy and resolves the drop.
    /// </summary>
    public class TA_ProgramActionEditorDragComponent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public TA_ProgramEditPanel parent;

        private ActionEditor Editor
        {
            get { return GetComponent<ActionEditor>(); }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (parent != null)
            {
                parent.OnBeginDrag(eventData, Editor);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (parent != null)
            {
                parent.OnDrag(eventData, Editor);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (parent != null)
            {
                parent.OnEndDrag(eventData, Editor);
            }
        }
    }
}
