/*
 * Lets the user drag action blocks around a program editing area and drop them into other blocks,
 * input fields or condition slots. OnBeginDrag builds a floating copy of the dragged editor.
 * OnDrag moves that copy and raycasts under it to pick and highlight one target, and OnEndDrag
 * uses the saved target to insert, move, create or delete editors. The fields dragEditor,
 * srcEditor, lastEditor and lastComponent carry this state across the three calls, so the calls
 * must come in that order. A separate counter set by OnRebuildLayout makes Update toggle the
 * empty-space object for a few frames.
 */
using System.Collections.Generic;
using EvraNor.VMEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElraVex
{
    public class TA_ProgramEditPanel : ActionEditor
    {
        /// <summary>
        /// Floating copy of the dragged editor shown under the pointer; at most one exists, since
        /// OnBeginDrag destroys any leftover and OnEndDrag destroys it.
        /// </summary>
        ActionEditor dragEditor = null;
        /// <summary>
        /// Drop slot currently highlighted by OnDrag and read by OnEndDrag to choose where the
        /// block goes; it is set to null at the end of every drag.
        /// </summary>
        ActionRaycastComponent lastComponent = null;
        /// <summary>
        /// Editor the drag started from; when the drop comes from a non-editable palette block,
        /// OnEndDrag replaces it with the newly created action.
        /// </summary>
        ActionEditor srcEditor = null;
        /// <summary>
        /// Editor owning the highlighted slot, or null when OnDrag found no usable target.
        /// </summary>
        ActionEditor lastEditor = null;
        /// <summary>
        /// Reused buffer for EventSystem.RaycastAll, refilled on every drag step.
        /// </summary>
        private List<RaycastResult> resultList = new List<RaycastResult>();
        /// <summary>
        /// Largest ancestor count allowed for an In target when dropping a combined or root-base
        /// block; with 4, a target with five ancestors is skipped.
        /// </summary>
        public int maxNested = 4;
        /// <summary>
        /// Set when a block is dropped straight into this panel at top level.
        /// </summary>
        bool scrollDown = false;

        public ScrollRect scrollRect;
        [System.NonSerialized]
        public TA_ProgramView view;

        /// <summary>
        /// Frames of pending layout toggling; -1 means none, and Update only acts while the value
        /// is zero or more.
        /// </summary>
        int needRebuild = -1;

        void Start()
        {
            // view is not serialized, so it is looked up from the editor application when no code
            // assigned it.
            if (view == null)
            {
                view = TA_EditorApplication.GetWindow(EditorWindowType.ProgramView) as TA_ProgramView;
            }
            if (scrollRect != null)
            {
                scrollRect.onValueChanged.AddListener(OnValueChanged);
            }
        }

        public void InitActions()
        {

        }

        public override void OnRebuildLayout(int depth)
        {
            // Keeps the larger pending count, so a short request never cuts an earlier longer one;
            // depth 2 gives 3 more frames of toggling.
            needRebuild = Mathf.Max(needRebuild, depth + 1);
            if (emptySpace != null)
            {
                // Keeps the empty-space object after any children just added.
                emptySpace.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Pointer position minus the source editor's position at drag start, so the copy keeps the
        /// grab point instead of jumping its pivot to the pointer.
        /// </summary>
        Vector2 dragOffset;

        public void OnBeginDrag(PointerEventData eventData, ActionEditor editor)
        {
            if (dragEditor != null)
                Destroy(dragEditor.gameObject);
            srcEditor = editor;
            dragEditor = Instantiate(editor);
            // The flags are copied so OnDrag's nesting check sees the same block kind as the
            // source.
            dragEditor.isCombined = editor.isCombined;
            dragEditor.isRootBase = editor.isRootBase;
            // Moves the copy onto the object holding the GraphicRaycaster, outside the editor
            // hierarchy, and sets its width and height from the source's rect so it keeps the same
            // size under the new parent's anchors.
            dragEditor.transform.SetParent(GetComponentInParent<GraphicRaycaster>().transform, false);
            dragEditor.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, editor.rectTransform.rect.width);
            dragEditor.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, editor.rectTransform.rect.height);
            var c = dragEditor.gameObject.GetComponent<TA_ProgramActionEditorDragComponent>();
            if (c != null)
                Destroy(c);

            // With raycasting off on every graphic of the copy, the raycasts in OnDrag hit what
            // lies beneath the ghost rather than the ghost.
            var graphics = dragEditor.GetComponentsInChildren<Graphic>();
            foreach(var g in graphics)
            {
                g.raycastTarget = false;
            }
            dragOffset = eventData.position - new Vector2(srcEditor.transform.position.x, srcEditor.transform.position.y);
        }

        /// <summary>
        /// Tells whether the last raycast hit an editable slot other than the ghost and this panel
        /// itself; it scans the whole list and logs each match rather than stopping at the first.
        /// </summary>
        bool hasEditorInResultList()
        {
            bool result = false;
            foreach (var r in resultList)
            {
                if (r.gameObject == null || r.gameObject == dragEditor.gameObject)
                    continue;
                var component = r.gameObject.GetComponent<ActionRaycastComponent>();
                if (component == null)
                    continue;
                var rEditor = r.gameObject.GetComponentInParent<ActionEditor>();
                if(rEditor == null || rEditor.gameObject == dragEditor.gameObject || !rEditor.IsEditable() || rEditor.gameObject == this.gameObject)
                    continue;
                result = true;
                Debug.Log("has editor:" + rEditor.gameObject.name);
            }
            return result;
        }

        public void OnDrag(PointerEventData eventData, ActionEditor editor)
        {
            if (dragEditor == null)
                return;
            dragEditor.transform.position = eventData.position - dragOffset;

            EventSystem.current.RaycastAll(eventData, resultList);


            // If only the panel or nothing usable was hit, it retries at a point half the ghost's
            // height above its transform position; this overwrites eventData.position.
            if (!hasEditorInResultList())
            {
                eventData.position = dragEditor.transform.position + new Vector3(0, dragEditor.rectTransform.sizeDelta.y / 2, 0);
                EventSystem.current.RaycastAll(eventData, resultList);
            }

            // Takes the first hit that has an ActionRaycastComponent and an editable parent editor
            // other than the ghost; unlike hasEditorInResultList, this panel itself counts as a
            // target here.
            bool hasAny = false;
            for (int i = 0; i < resultList.Count; i++)
            {
                if (resultList[i].gameObject == null || resultList[i].gameObject == dragEditor.gameObject)
                    continue;
                ActionRaycastComponent component = resultList[i].gameObject.GetComponent<ActionRaycastComponent>();
                if (component == null)
                    continue;
                var rEditor = resultList[i].gameObject.GetComponentInParent<ActionEditor>();
                if(rEditor == null || rEditor.gameObject == dragEditor.gameObject || !rEditor.IsEditable()) {
                    continue;
                }

                // Combined and root-base blocks may not go into an In slot nested too deep.
                // Example: a target whose parent chain is five editors long gives nested 5, which
                // exceeds maxNested 4, so the loop moves on to the next hit.
                if (rEditor != null && (dragEditor.isCombined || dragEditor.isRootBase) )
                {
                    if(component.pos == ActionRaycastComponent.Position.In)
                    {
                        var ancestor = rEditor;
                        int nested = 0;
                        while(ancestor.parentActionEditor != null)
                        {
                            nested++;
                            ancestor = ancestor.parentActionEditor;
                        }
                        if (nested > maxNested)
                            continue;
                    }
                }

                // Slot highlighting changes only when the target slot changes, so hovering over
                // the same slot does not re-highlight it.
                if (component != lastComponent)
                {
                    if (lastComponent != null)
                    {
                        lastComponent.Highlight(false);
                    }
                    component.Highlight(true);
                    lastComponent = component;
                }

                // The previous editor is unhighlighted only when the target moved to a different
                // editor.
                if(lastEditor != null && lastEditor.gameObject != rEditor.gameObject)
                {
                    lastEditor.Hightlight(false);
                }

                lastEditor = rEditor;

                hasAny = true;
                break;
            }
            // With no usable hit the editor highlight is dropped, while the slot highlight from
            // before stays on until the next hit or the end of the drag.
            if (!hasAny)
            {
                if (lastEditor != null)
                    lastEditor.Hightlight(false);
                lastEditor = null;
            }
            if (lastEditor != null)
            {
                lastEditor.Hightlight(true);
            }
            
        }

        /// <summary>
        /// Applies the drop chosen by OnDrag and then removes the ghost; editor is the block the
        /// drag started on, while srcEditor may be swapped for a created copy.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData, ActionEditor editor)
        {
            if (lastComponent != null)
            {
                lastComponent.Highlight(false);
            }
            // Walks up from the target; if it reaches srcEditor, the block was dropped onto itself
            // or one of its own children, and it is only moved to the ghost's position.
            if(lastEditor != null && lastComponent != null)
            {
                var parent = lastEditor;
                while (parent != srcEditor && parent != null)
                {
                    parent = parent.parentActionEditor;
                }
                if (parent != srcEditor)
                {
                    // A non-editable source is a palette block, so a fresh action is cloned from
                    // it into the root editor; the third argument is false only for variable or
                    // compare blocks.
                    if (!srcEditor.IsEditable())
                    {
                        srcEditor = view.CreateAction(editor.action.Clone(), view.rootEditor, !(srcEditor.isVariable || srcEditor.isCompare));
                        srcEditor.SetIcon(editor.actionIconName);
                        CustomAnalytics.CustomEvent("Create Action", new Dictionary<string, object>
                        {
                            { "potions", editor.name }
                        });
                    }

                    // Variable blocks only land in an InputInner slot: they are first detached
                    // from any field holding them, then inserted into that slot's
                    // InputFieldEditor. Any other slot deletes both srcEditor and the dragged
                    // editor.
                    if (srcEditor.isVariable)
                    {
                        if(lastComponent.pos == ActionRaycastComponent.Position.InputInner)
                        {
                            if (srcEditor.variableParentInputFiled != null)
                            {
                                srcEditor.variableParentInputFiled.resetVariable();
                            }

                            var inputField = lastComponent.GetComponentInParent<InputFieldEditor>();
                            lastEditor.InsertFieldEditor(srcEditor, inputField);
                        }
                        else
                        {
                            srcEditor.OnDelete();
                            editor.OnDelete();
                        }                        
                    }
                    else if (srcEditor.isCompare)
                    {
                        // Compare blocks follow the same rule, using ConditionCheck slots and
                        // ConditionVariableField.
                        if (lastComponent.pos == ActionRaycastComponent.Position.ConditionCheck)
                        {
                            if (srcEditor.conditionVariableParentField != null)
                            {
                                srcEditor.conditionVariableParentField.RemoveConditionVariable();

                            }

                            var conditionField = lastComponent.GetComponentInParent<ConditionVariableField>();
                            lastEditor.InsertConditionVariableFieldEditor(srcEditor, conditionField);
                        }
                        else
                        {
                            srcEditor.OnDelete();
                            editor.OnDelete();
                        }
                    }
                    else if (srcEditor.isRootBase)
                    {
                        Debug.Log(lastEditor.parentActionEditor == this);
                        // For root-base blocks, a target without a parent takes the block
                        // directly. Otherwise, unless the drop is Before the first child of this
                        // panel, the block goes into this panel at the ghost's position.
                        if (lastEditor.parentActionEditor == null)
                        {
                            srcEditor.updatePosition(dragEditor.transform.position);
                            lastEditor.InsertChild(srcEditor, null, true);
                            if(lastEditor == this)
                            {
                                scrollDown = true;
                            }
                        }
                        else if (lastComponent.pos != ActionRaycastComponent.Position.Before || lastEditor.parentActionEditor != this)
                        {
                            srcEditor.updatePosition(dragEditor.transform.position);
                            InsertChild(srcEditor, null, true);
                        }
                        else if(lastEditor.transform.GetSiblingIndex() != 0)
                        {
                            srcEditor.updatePosition(dragEditor.transform.position);
                            InsertChild(srcEditor, null, true);
                        }
                        else
                        {
                            // When the drop is Before the first child of this panel, the panel's
                            // children are moved into the new block instead. The count is fixed
                            // first and index 0 is read on each pass; with three children, two
                            // passes insert childs[0].
                            var childs = lastEditor.parentActionEditor.subActionEditorList;
                            int count = childs.Count;
                            for (int x = 0;x < count-1;x ++)
                            {
                                srcEditor.InsertChild(childs[0]);
                            }
                        }

                        
                    }
                    else
                    {
                        // Other blocks go inside the target when it has no parent or the slot is
                        // In; otherwise they become a sibling of the target, and the third
                        // argument is true only for a Before slot.
                        if (lastEditor.parentActionEditor == null || lastComponent.pos == ActionRaycastComponent.Position.In)
                        {
                            lastEditor.InsertChild(srcEditor, null, true);
                            srcEditor.updatePosition(dragEditor.transform.position);
                            if (lastEditor == this)
                            {
                                scrollDown = true;
                            }
                        }
                        else
                        {

                            lastEditor.parentActionEditor.InsertChild(srcEditor, lastEditor, lastComponent.pos == ActionRaycastComponent.Position.Before);
                            srcEditor.updatePosition(dragEditor.transform.position);
                        }
                        
                    }
                    
                }
                else
                {
                    srcEditor.updatePosition(dragEditor.transform.position);
                }
                if (lastComponent != null)
                {
                    lastEditor.Hightlight(false);
                }
            }
            else
            {
                // Dropping with no target deletes the dragged block, unless it is a non-editable
                // palette block.
                if(editor.IsEditable())
                    editor.OnDelete();
            }
            if (dragEditor != null)
                Destroy(dragEditor.gameObject);
            lastComponent = null;

        }

        void OnValueChanged(Vector2 vec)
        {
        }

        private void Update()
        {
            // Each frame with a pending count flips emptySpace and counts down. Example: from 3,
            // four frames toggle (3, 2, 1, 0) and the count ends at -1; an even number of flips
            // leaves emptySpace as it was.
            if (needRebuild >= 0 && emptySpace != null)
            {
                needRebuild--;
                emptySpace.gameObject.SetActive(!emptySpace.gameObject.activeSelf);
            }
        }
    }
}
