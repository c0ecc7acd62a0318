/*
 * Implements one node of a visual script editor, bound to a single AbstractAction. SetAction
 * reflects over the action's fields and clones a matching field-editor template under
 * parameterPanel for each supported field. Child nodes live in subActionEditorList, which
 * InsertChild and SwapEditor index in step with the parent CombinedAction's actionSteps. Variable
 * and condition-variable nodes can also attach to a parent's input or condition field through the
 * fieldActions and conditionActions lists. Every structural change walks up to the root editor and
 * calls OnRebuildLayout, and most of these changes stop the VM first.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using EvraNor.VMAction;
using ACAtt = EvraNor.VMAction;
using ACAction = EvraNor.VMAction;


namespace EvraNor.VMEditor
{
    /// <summary>
    /// One instance per action node; nodes reach each other only through parentActionEditor and
    /// subActionEditorList.
    /// </summary>
    public class ActionEditor : MonoBehaviour
    {
        public Text nameText;
        public Transform parameterPanel;
        public Transform subActionPanel; //提供给组合行为

        /// <summary>
        /// While this mask is active the editor counts as read-only. SetAction toggles it and
        /// IsEditable reads it, and a missing mask means editable.
        /// </summary>
        [SerializeField]
        public ActionEditorRaycasterMask editableMask = null;

        public MessageEditor messageEditor;
        public VariableEditor variableEditor;
        public ConditionVariableField conditionVariableEditor;
        public InputFieldEditor inputEditor;
        public ToggleFieldEditor toggleEditor;
        public DropFieldEditor dropFieldEditor;
        public FieldEditor vectorEditor;
        public ListEditor listEditor;
        public Image nameBackground;
        public Image background;
        public Image bgIcon;
        public string actionIconName;

        /// <summary>
        /// Mirrors the action's IsPlaying flag; Update compares the two so the border changes only
        /// when playback state flips.
        /// </summary>
        public bool isPlaying;
        public LayoutGroup layoutGroup;

        public GameObject executingFlag;

        public Color normalColor;
        public Color hightlightColor;
        public float minSize = 30f;

        public Outline border;

        /// <summary>
        /// Optional key-to-text lookup that is also handed to every created field editor; when it
        /// is null, keys are shown as they are.
        /// </summary>
        public Func<string, string> onLocalization;

        /// <summary>
        /// Set by InsertChild and null for the root node; RebuildAllLayout follows these links
        /// upward.
        /// </summary>
        [NonSerialized]
        public ActionEditor parentActionEditor;

        [NonSerialized]
        public AbstractAction action;

        public EvraNor.VMAction.ActionConfigAttribute configAttribute;

        public bool isCombined { get; set; }

        public bool isVariable { get; set;}
        public bool isInputStatic { get; set; }

        public bool isCompare { get; set; }

        public bool isRootBase { get; set; }

        /// <summary>
        /// Set when this editor's variable action fills a parent's input field; OnDelete uses it to
        /// reset that field.
        /// </summary>
        public InputFieldEditor variableParentInputFiled { get; set; }
        public ActionEditor variableParentEditor { get; set; }

        public ConditionVariableField conditionVariableParentField { get; set; }
        public ActionEditor conditionVariableParentEditor { get; set; }

        /// <summary>
        /// Holds the field editors in creation order. Their positions here are stored as
        /// inputFieldIndex and conditionIndex, so reordering this list would break those indexes.
        /// </summary>
        public List<FieldEditor> fieldEditorList = new List<FieldEditor>();

        /// <summary>
        /// InsertChild and SwapEditor use the same index here and in actionSteps, so the two lists
        /// are expected to match entry for entry.
        /// </summary>
        public List<ActionEditor> subActionEditorList = new List<ActionEditor>();

        private RectTransform m_rectTransform;
        public Sprite combineSprite;
        public Sprite normalSprite;

        public GameObject menu;
        public Transform emptySpace;
        public Transform split;

        public RectTransform rectTransform
        {
            get
            {
                // Fetched once on first access and cached after that.
                if (m_rectTransform == null)
                {
                    m_rectTransform = GetComponent<RectTransform>();
                }

                return m_rectTransform;
            }
        }

        public LayoutElement layoutElement;

        /// <summary>
        /// Flipped by OnHideChildren; it starts true, so the first call hides the children.
        /// </summary>
        private bool showAll = true;

        void Awake()
        {
            if (menu != null)
                menu.SetActive(false);

            if (executingFlag != null)
            {
                executingFlag.SetActive(false);
            }

            // Applies the normal border look before any action is shown.
            Hightlight(false);
        }

        // Use this for initialization
        void Start()
        {
            // Each new editor asks the root to lay out again, and passing true also stops the VM.
            RebuildAllLayout(true);
        }

        public void SetData(VMAction.ActionFactory.ActionInfo data, Actor owner, Color color, bool editable = true)
        {
            // The action is created by name for the given owner. SetAction then builds its field
            // editors and SetIcon sets the root icon.
            AbstractAction action = VM.instance.CreateAction(data.name, owner) as AbstractAction;
            SetAction(action, color, editable);
            SetIcon(data.iconName);

            // Calling Update directly syncs the highlight with the action's playing state now
            // instead of on the next frame.
            Update();
        }

        public void Hightlight(bool hightlight)
        {
            if (border != null)
            {
                border.effectColor = hightlight ? hightlightColor : normalColor;
                // Highlighting doubles the outline offset, from (1,-1) to (2,-2).
                border.effectDistance = new Vector2(1, -1) * (hightlight ? 2 : 1);
            }
        }

        public bool IsEditable()
        {
            // Returns true when there is no mask or the mask object is inactive, matching
            // SetAction, which activates the mask only for non-editable editors.
            return editableMask == null || !editableMask.gameObject.activeSelf;
        }

        public void ToggleMenu()
        {
            menu.SetActive(!menu.activeSelf);
        }

        public string Localization(string key)
        {
            return onLocalization == null ? key : onLocalization(key);
        }

        public void SetAction(AbstractAction action, Color color, bool editable = true)
        {
            if (background != null)
            {
                background.color = color;
            }

            if (editableMask != null)
            {
                editableMask.gameObject.SetActive(!editable);
            }

            // Color and editability are always applied, but field editors are built only once per
            // action; passing the same action again stops here.
            if (this.action == action)
            {
                return;
            }

            // The optional ActionConfigAttribute on the action's class controls whether the title
            // is shown and, through TitleAfter, after which field it sits.
            this.configAttribute = Attribute.GetCustomAttribute(action.GetType(), typeof(ACAtt.ActionConfigAttribute)) as ACAtt.ActionConfigAttribute;

            this.action = action;

            nameText.text = Localization(action.displayName);

            nameText.gameObject.SetActive(configAttribute == null ? true : configAttribute.ShowTitle);

            // The GameObject is named after the action's token.
            name = action.token;

            if (nameBackground != null)
            {
                nameBackground.enabled = action is CombinedAction;
            }

            // For each field and its FieldAttribute, the first matching rule picks the template.
            // List, Message and Variable attributes win over the field type. After those come
            // float, string or int, then ConditionVariableReceive, then any IDropField
            // implementer, then bool, then Vector3. Fields of other types get no editor.
            VMUtil.ForeachFields(action, (info, attr) =>
            {
                object[] messageAtts = info.GetCustomAttributes(typeof(ACAtt.MessageAttribute), true);
                object[] variableAtts = info.GetCustomAttributes(typeof(ACAtt.VariableAttribute), true);
                object[] collectionAtts = info.GetCustomAttributes(typeof(ACAtt.ListAttribute), true);
                if (collectionAtts.Length > 0)
                {
                    this.CreateEditor(action, info, listEditor, attr, collectionAtts[0]);
                }
                else if (messageAtts.Length > 0)
                {
                    this.CreateEditor(action, info, messageEditor, attr, messageAtts[0]);
                }
                else if (variableAtts.Length > 0)
                {
                    this.CreateEditor(action, info, variableEditor, attr, variableAtts[0]);
                }
                else if (info.FieldType == typeof(float) || info.FieldType == typeof(string) || info.FieldType == typeof(int))
                {
                    this.CreateEditor(action, info, inputEditor, attr);
                }
                else if (info.FieldType == typeof(ConditionVariableReceive))
                {
                    this.CreateEditor(action, info, conditionVariableEditor, attr);
                }
                else if (Array.IndexOf(info.FieldType.GetInterfaces(), typeof(IDropField)) >= 0)
                {
                    this.CreateEditor(action, info, dropFieldEditor, attr);
                }
                else if (info.FieldType == typeof(bool))
                {
                    // Toggle editors report changes to OnToggleChanged, which shows, hides or
                    // reinitializes the editors tied to this field.
                    this.CreateEditor(action, info, toggleEditor, attr).SetOnValueChanged(OnToggleChanged);
                }
                else if (info.FieldType == typeof(Vector3))
                {
                    this.CreateEditor(action, info, vectorEditor, attr);
                }

                // The check runs for every field, so the title is moved exactly when the field
                // whose NickName equals TitleAfter has just been handled.
                if (configAttribute != null &&
                    !string.IsNullOrEmpty(configAttribute.TitleAfter) &&
                    configAttribute.TitleAfter == attr.NickName)
                {
                    nameText.transform.SetAsLastSibling();
                }
            });

            // This runs only after all editors exist, so anything a ValueChanged call triggers can
            // reach editors created later in the loop.
            foreach (var editor in fieldEditorList)
            {
                editor.ValueChanged();
            }
        }

        /// <summary>
        /// Called only on the root editor. depth is that of the editor that triggered the
        /// rebuild, with the root itself counting as 1.
        /// </summary>
        public virtual void OnRebuildLayout(int depth)
        {

        }

        /// <summary>
        /// Empty body; calling it has no effect.
        /// </summary>
        public void SetChildrenSize()
        {

        }

        /// <summary>
        /// attr belongs to the toggled field. Example: an editor with SwitchBy equal to that
        /// NickName and SwitchByTrue false is hidden when enable is true and shown when it is
        /// false. Editors with a matching RefreshBy rerun Init.
        /// </summary>
        public void OnToggleChanged(ACAtt.FieldAttribute attr, bool enable)
        {
            foreach (var editor in fieldEditorList)
            {
                if (editor.switchByAttr != null && editor.switchByAttr.SwitchBy == attr.NickName)
                {
                    editor.gameObject.SetActive(editor.switchByAttr.SwitchByTrue == enable);
                }

                if (editor.refreshByAttr != null && editor.refreshByAttr.RefreshBy == attr.NickName)
                {
                    editor.Init();
                }
            }
        }

        /// <summary>
        /// Clones the template under parameterPanel, keeping its local layout because
        /// worldPositionStays is false. It then binds the clone to the field, initializes it and
        /// records it in fieldEditorList. param carries the matching List, Message or Variable
        /// attribute, or null.
        /// </summary>
        public T CreateEditor<T>(IAction action, FieldInfo info, T template, ACAtt.FieldAttribute attr, object param = null) where T : FieldEditor
        {
            T result = GameObject.Instantiate(template);
            result.transform.SetParent(parameterPanel, false);
            result.onLocalization = Localization;
            result.SetField(action, info, attr, param);
            result.Init();

            fieldEditorList.Add(result);
            return result;
        }

        public void OnMoveUp()
        {
            SwapEditor(-1);

            if (menu != null)
                menu.SetActive(false);
        }

        /// <summary>
        /// Drops destroyed entries first, then sets sibling order to follow the list, so children
        /// appear in actionSteps order.
        /// </summary>
        private void SortEditors()
        {
            this.removeNullSubActionEditor();

            int index = 0;
            foreach (var editor in this.subActionEditorList)
            {
                if (editor != null)
                {
                    editor.transform.SetSiblingIndex(index++);
                }
            }
        }

        /// <summary>
        /// direction -1 moves up and +1 moves down; the parent action must be a CombinedAction, and
        /// parentActionEditor must be set. Example: the action at index 2 with -1 trades places
        /// with index 1 in both actionSteps and the parent's subActionEditorList. At index 0,
        /// nothing moves but the layout is still rebuilt.
        /// </summary>
        private void SwapEditor(int direction)
        {
            CombinedAction combinedAction = action.parent as CombinedAction;
            List<AbstractAction> childList = combinedAction.actionSteps;
            int index = childList.IndexOf(action);
            int newIndex = index + direction;

            if (newIndex >= 0 && newIndex < childList.Count)
            {
                ActionEditor nextActionEditor = parentActionEditor.subActionEditorList[newIndex];
                childList[newIndex] = action;
                this.parentActionEditor.subActionEditorList[newIndex] = this;
                this.parentActionEditor.subActionEditorList[index] = nextActionEditor;
                childList[index] = nextActionEditor.action;
                parentActionEditor.SortEditors();
            }

            RebuildAllLayout(true);
        }

        private void removeNullSubActionEditor()
        {
            // Walking backward keeps the indexes of unvisited entries valid while items are
            // removed.
            for (int index = (this.subActionEditorList.Count - 1); index >= 0; --index)
            {
                if (this.subActionEditorList[index] == null)
                {
                    this.subActionEditorList.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// All children are shown or hidden together, and the rebuild does not stop the VM because
        /// only visibility changes.
        /// </summary>
        public void OnHideChildren()
        {
            showAll = !showAll;
            foreach (var subEditor in subActionEditorList)
            {
                subEditor.gameObject.SetActive(showAll);
            }
            this.RebuildAllLayout(false);
        }

        public void OnMoveDown()
        {
            SwapEditor(1);

            if (menu != null)
                menu.SetActive(false);
        }

        /// <summary>
        /// Counts levels while climbing. Example: an editor two levels below the root passes depth
        /// 3.
        /// </summary>
        private void RebuildAllLayout(bool stopPlaying)
        {
            if (stopPlaying)
            {
                VM.instance.Stop();
            }
            ActionEditor root = this;
            int depth = 1;
            while (root.parentActionEditor != null)
            {
                root = root.parentActionEditor;
                depth += 1;
            }
            root.OnRebuildLayout(depth);
        }

        public void OnDelete()
        {
            // A variable node detaches from its input field and from the parent's fieldActions
            // before leaving its parent. A compare node does the same with its condition field.
            // Any other node only leaves its parent.
            if (this.isVariable)
            {
                if (this.variableParentInputFiled != null)
                {
                    this.variableParentInputFiled.resetVariable();
                }
                this.variableParentInputFiled = null;
                if (variableParentEditor != null)
                {
                    // RemoveFieldEditor already drops this editor from parentActionEditor's list,
                    // so RemoveChild finds nothing left to remove there but still destroys the
                    // object and rebuilds.
                    variableParentEditor.RemoveFieldEditor(this);
                }
                if (parentActionEditor != null)
                {
                    parentActionEditor.RemoveChild(this);
                }
            }
            else if (this.isCompare)
            {
                if (this.conditionVariableParentField != null)
                {
                    this.conditionVariableParentField.RemoveConditionVariable();
                }
                this.conditionVariableParentField = null;
                if (conditionVariableParentEditor != null)
                {
                    conditionVariableParentEditor.RemoveConditionVariableFieldEditor(this);
                }
                if (parentActionEditor != null)
                {
                    parentActionEditor.RemoveChild(this);
                }
            }
            else
            {
                if (parentActionEditor != null)
                {
                    parentActionEditor.RemoveChild(this);
                }
            }

        }

        /// <summary>
        /// Records the input field's position in fieldEditorList as inputFieldIndex, adds the
        /// variable to this action's fieldActions, then switches the field to show the variable.
        /// </summary>
        public void InsertFieldEditor(ActionEditor variableActionEditor, InputFieldEditor inputFieldEditor)
        {
            ACAction.VariableActionBase variableActionBase = variableActionEditor.action as ACAction.VariableActionBase;

            int index = fieldEditorList.IndexOf(inputFieldEditor);
            variableActionBase.inputFieldIndex = index;
            this.action.fieldActions.Add(variableActionBase);

            ReplaceInputFieldByVariable(variableActionEditor, inputFieldEditor);
        }

        /// <summary>
        /// Unlike InsertFieldEditor, this leaves fieldActions and inputFieldIndex unchanged. A null
        /// field only sets variableParentEditor.
        /// </summary>
        public void ReplaceInputFieldByVariable(ActionEditor variableActionEditor, InputFieldEditor inputFieldEditor)
        {
            variableActionEditor.variableParentEditor = this;

            if (inputFieldEditor != null)
            {
                variableActionEditor.variableParentInputFiled = inputFieldEditor;
                inputFieldEditor.setVariable(variableActionEditor);
            }
        }

        public void RemoveFieldEditor(ActionEditor variableActionEditor)
        {
            ACAction.VariableActionBase variableActionBase = variableActionEditor.action as ACAction.VariableActionBase;
            this.action.fieldActions.Remove(variableActionBase);
            ActionEditor variableActionEditorParent = variableActionEditor.parentActionEditor;
            variableActionEditorParent.subActionEditorList.Remove(variableActionEditor);
        }

        /// <summary>
        /// Same pattern for condition variables: the field's index becomes conditionIndex, giving
        /// -1 when the field is not in the list, and the action joins conditionActions.
        /// </summary>
        public void InsertConditionVariableFieldEditor(ActionEditor conditionVariableActionEditor, ConditionVariableField conditionVariableFieldEditor)
        {
            ACAction.ConditionVariableActionBase conditionVariableActionBase = conditionVariableActionEditor.action as ACAction.ConditionVariableActionBase;

            int index = fieldEditorList.IndexOf(conditionVariableFieldEditor);
            conditionVariableActionBase.conditionIndex = index;
            this.action.conditionActions.Add(conditionVariableActionBase);

            ReplaceConditionVariableFieldByConditionVariableAction(conditionVariableActionEditor, conditionVariableFieldEditor);
        }

        public void ReplaceConditionVariableFieldByConditionVariableAction(ActionEditor conditionVariableActionEditor, ConditionVariableField conditionVariableFieldEditor)
        {
            conditionVariableActionEditor.conditionVariableParentEditor = this;

            if (conditionVariableFieldEditor != null)
            {
                conditionVariableActionEditor.conditionVariableParentField = conditionVariableFieldEditor;
            }

            // conditionVariableFieldEditor must be non-null, since it is dereferenced here outside
            // the null check.
            conditionVariableFieldEditor.SetConditionVariableLastBool(conditionVariableActionEditor);
        }

        public void RemoveConditionVariableFieldEditor(ActionEditor conditionVariableActionEditor)
        {
            ACAction.ConditionVariableActionBase conditionVariableActionBase = conditionVariableActionEditor.action as ACAction.ConditionVariableActionBase;
            this.action.conditionActions.Remove(conditionVariableActionBase);
            ActionEditor conditionVariableActionEditorParent = conditionVariableActionEditor.parentActionEditor;
            conditionVariableActionEditorParent.subActionEditorList.Remove(conditionVariableActionEditor);
        }

        /// <summary>
        /// Removes child from both models: its action leaves actionSteps when this action is a
        /// CombinedAction, and the editor leaves subActionEditorList. With destroy false the
        /// GameObject survives, which lets InsertChild reparent it.
        /// </summary>
        public void RemoveChild(ActionEditor child, bool destroy = true)
        {
            int index = -1;
            // 当action是组合行为时，维护组合行为的actionStep
            if (this.action is CombinedAction)
            {
                List<AbstractAction> childList = (this.action as CombinedAction).actionSteps;
                index = childList.IndexOf(child.action);
                if (index >= 0 && index < childList.Count)
                {
                    (this.action as CombinedAction).RemoveChild(child.action);
                }
            }

            // 维护自己的actionEdit
            index = this.subActionEditorList.IndexOf(child);
            if (index >= 0 && index < this.subActionEditorList.Count)
            {
                this.subActionEditorList.Remove(child);
            }

            if (destroy)
            {
                Destroy(child.gameObject);
            }

            RebuildAllLayout(true);
        }

        /// <summary>
        /// this.action must be a CombinedAction. Example: with steps [A,B,C], sibling C and before
        /// false, index 2 becomes 3 and child is appended. If child was B from this same list,
        /// removing it leaves [A,C], C is found at 1, and inserting at 2 gives [A,C,B].
        /// </summary>
        public void InsertChild(ActionEditor child, ActionEditor sibling = null, bool before = true)
        {
            if (child == null || child.action == null || (sibling != null && sibling.action == null))
            {
                return;
            }

            ActionEditor parentEditor = child.parentActionEditor;
            List<AbstractAction> childList = (this.action as CombinedAction).actionSteps;
            // A sibling missing from this list gives -1, which fails the range check, so nothing
            // moves, though the layout still rebuilds.
            int index = sibling == null ? childList.Count : childList.IndexOf(sibling.action);

            if (index >= 0 && index <= childList.Count)
            {
                if (parentEditor != null)
                {
                    parentEditor.RemoveChild(child, false);
                }
                // Looked up again: a child that left this same list moves a later sibling up one.
                index = sibling == null ? childList.Count : childList.IndexOf(sibling.action);
                child.action.parent = this.action;
                child.parentActionEditor = this;

                index = before ? index : index + 1;
                // With sibling null and before false the index is Count + 1, which the clamp turns
                // back into an append.
                index = Mathf.Clamp(index, 0, childList.Count);

                childList.Insert(index, child.action);
                // Using the same index in both lists keeps the editors aligned with actionSteps.
                this.subActionEditorList.Insert(index, child);
                child.transform.SetParent(this.subActionPanel, false);

                this.SortEditors();
            }

            RebuildAllLayout(true);
        }

        /// <summary>
        /// Copies the resulting local position into the action, so the action records where its
        /// node sits inside its parent.
        /// </summary>
        public void updatePosition(Vector3 pos)
        {
            this.transform.position = pos;
            if (action != null)
            {
                action.pos_x = this.transform.localPosition.x;
                action.pos_y = this.transform.localPosition.y;
            }
        }

        /// <summary>
        /// Polls each frame but touches the border only when IsPlaying changes.
        /// </summary>
        void Update()
        {
            if (action != null && action.IsPlaying != isPlaying)
            {
                isPlaying = action.IsPlaying;
                Hightlight(isPlaying);
            }
        }

        /// <summary>
        /// Only root-base editors show an icon. The sprite loads from Resources under ActionIcon/
        /// plus the name, an empty name hides the icon, and the action must then be a
        /// TA_ActioRootCheckBase to store the name.
        /// </summary>
        public void SetIcon(string name)
        {
            if (this.bgIcon != null && string.IsNullOrEmpty(name) && isRootBase)
            {
                this.bgIcon.enabled = false;
            }
            if (this.bgIcon != null && isRootBase)
            {
                this.bgIcon.enabled = !string.IsNullOrEmpty(name);
                this.bgIcon.sprite = Resources.Load<Sprite>("ActionIcon/" + name);
                this.actionIconName = name;
                (this.action as ElraVex.TA_ActioRootCheckBase).iconName = name;
            }
        }
    }
}
