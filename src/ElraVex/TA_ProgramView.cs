/// <summary>
/// TA_ProgramView
/// 
/// This script controll the all of panel.
/// Custom code controll on TA_ProgramView.
/// </summary>
using UnityEngine;

using System;
using UnityEngine.UI;

using EvraNor;
using EvraNor.VMEditor;
using EvraNor.VMAction;
using static EvraNor.VMAction.ActionFactory;

namespace ElraVex
{
    /// <summary>
    /// Builds and keeps a tree of ActionEditor objects that mirrors the action program of the
    /// selected actor's Env. It also handles copy, paste, play and stop for that program.
    /// </summary>
    public class TA_ProgramView : TA_EditorWindow
    {
        /// <summary>
        /// Basic Setting
        /// </summary>
        #region public_var

        //Main
        public GameObject view;
        /// <summary>
        /// Fallback template, used when an action's type inherits from none of the five base types
        /// checked in CreateAction(Type).
        /// </summary>
        public ActionEditor actionEditorTemplate;

        //Editor template
        public ActionEditor combinedEditorTemplate;
        /// <summary>
        /// CreateAction(Type) picks one of these templates by the first matching base type in the
        /// action's inheritance chain.
        /// </summary>
        public ActionEditor variableTemplate;
        public ActionEditor inputStaticTemplate;
        public ActionEditor conditionVariableTemplate;
        public ActionEditor actionRootEditorTemplate;
        #endregion

        #region private_var
        /// <summary>
        /// Top of the editor tree. Its action is set to the Env's program, and its
        /// subActionEditorList holds only the top-level editors, which SetActor destroys and
        /// rebuilds.
        /// </summary>
        public ActionEditor rootEditor;

        //配對現在選定機器人的編程
        public Env currentEnv;
        private Env currentPlayingEnv;

        /// <summary>
        /// Clipboard filled by Copy with a clone of the whole program, together with the actor it
        /// came from.
        /// </summary>
        private AbstractAction cloneAction;

        public delegate void EditorClicked(UnityEngine.Object unselectedObjects);
        public event EditorClicked Clicked;

        /// <summary>
        /// Optional object that Hide shows and Show hides. The null checks let it stay unassigned.
        /// </summary>
        public GameObject notiyModelText;
        #endregion

        /// <summary>
        /// Basic feature
        /// </summary>
        #region public_function
        public void Copy()
        {
            // With no Env selected, Copy leaves the clipboard unchanged.
            if (currentEnv != null)
            {
                cloneAction = currentEnv.actions.Clone(currentEnv.actor, true);
            }
        }
        public void Paste()
        {
            // Paste needs a clipboard whose actor differs from the current one, so pasting a
            // program back onto its own actor does nothing.
            if (currentEnv != null && cloneAction != null && currentEnv.actor != cloneAction.actor)
            {
                var combinedAction = cloneAction as CombinedAction;
                // Each top-level step of the clipboard is appended to the end of the current
                // program, after its existing steps.
                foreach (var action in combinedAction.actionSteps)
                {
                    currentEnv.actions.AddChild(action);
                }
                // The clipboard's actions are bound to the current actor, and the clipboard is
                // replaced with the result of Clone. The editors are then rebuilt with force,
                // because the Env itself has not changed.
                cloneAction.SetActor(currentEnv.actor);
                cloneAction = cloneAction.Clone(null, true);
                SetActor(currentEnv.actor as TA_Actor, true);
            }
        }
        public void Play()
        {
            // Runs only the selected actor's Env.
            VM.instance.PlayEnv(currentEnv);
        }
        public void Stop()
        {
            VM.instance.Stop();
        }
        public void PlayAll(bool value)
        {
            // Any running program is stopped first, so PlayAll(false) works as a plain stop.
            Stop();
            if (value)
            {
                VM.instance.PlayAll();
            }
        }
        #endregion

        #region Unity_Event
        // Update is called once per frame
        void Update()
        {
            // Ctrl+C and Ctrl+V are ignored while the editor is playing. Because of the else-if,
            // only Copy runs when both shortcuts register in the same frame.
            if (TA_InputController.GetCtrlKey(KeyCode.C) && !TA_EditorApplication.IsPlaying)
            {
                Copy();
            }
            else if (TA_InputController.GetCtrlKey(KeyCode.V) && !TA_EditorApplication.IsPlaying)
            {
                Paste();
            }
        }
        #endregion

        #region public_function.
        //UI動作
        public void SetActor(TA_Actor actor, bool force = false)
        {
            // GetEnv can give null when no actor is selected. CreateAction(Env) then returns at
            // once and leaves the editor tree empty.
            var env = VM.instance.GetEnv(actor);
            // The editors are rebuilt only when the Env changes, unless force is set. Paste and
            // Show pass force because the program can change while the Env stays the same.
            if(env != currentEnv || force)
            {
                //先刪除現有Editor
                foreach(var editor in rootEditor.subActionEditorList)
                {
                    Destroy(editor.gameObject);
                }
                // Only the root's list is cleared here. Nested editors are reached through the
                // top-level editors just destroyed.
                rootEditor.subActionEditorList.Clear();
                currentEnv = env;
                CreateAction(env);
            }
        }

        public void RebuildLayout()
        {
        }

        #endregion
        #region Generate_
        /// <summary>
        /// 環境(actions)轉Editor
        /// </summary>
        /// <param name="env"></param>
        private void CreateAction(Env env)
        {
            //沒有角色被選取
            if (env == null)
            {
                return;
            }

            // Pointing the root editor at the program lets drag-created editors dropped on the
            // root add their actions to env.actions.
            rootEditor.action = env.actions;
            foreach (var action in env.actions.actionSteps)
            {
                // addActionToParent is false because these steps are already in the program.
                // Adding them again would duplicate them.
                CreateAction(action, rootEditor, false);
            }
        }

        /// <summary>
        /// 根據行為類型複製指令Editor
        /// </summary>
        /// <param name="actionType"></param>
        /// <returns></returns>
        private ActionEditor CreateAction(Type actionType)
        {
            // The loop walks up the inheritance chain until it reaches one of the five known base
            // types. If none matches, actionType ends as null and the else branch uses the
            // fallback template. For example, a type deriving from VariableActionBase through an
            // intermediate class stops at VariableActionBase and gets variableTemplate.
            ActionEditor editor = null;

            var combinedType = typeof(CombinedAction);
            var variableType = typeof(VariableActionBase);
            var staticType = typeof(InputStaticActionBase);
            var conditionVariableType = typeof(ConditionVariableActionBase);
            var actionRootType = typeof(TA_ActioRootCheckBase);
            while (actionType != null)
            {
                if (actionType == combinedType ||
                    actionType == variableType ||
                    actionType == staticType ||
                    actionType == conditionVariableType ||
                    actionType == actionRootType)
                {
                    break;
                }
                actionType = actionType.BaseType;
            }

            if (actionType == combinedType)
            {
                editor = Instantiate(combinedEditorTemplate);
                // Each branch clears all five flags before setting its own, so an editor carries
                // at most one kind flag, whatever values the template stored.
                ActionEditorBoolsFalse(editor);
                editor.isCombined = true;
            }
            else if (actionType == variableType)
            {
                editor = Instantiate(variableTemplate);
                ActionEditorBoolsFalse(editor);
                editor.isVariable = true;
            }
            else if (actionType == staticType)
            {
                editor = Instantiate(inputStaticTemplate);
                ActionEditorBoolsFalse(editor);
                editor.isInputStatic = true;
            }
            else if (actionType == conditionVariableType)
            {
                editor = Instantiate(conditionVariableTemplate);
                ActionEditorBoolsFalse(editor);
                editor.isCompare = true;
            }
            else if (actionType == actionRootType)
            {
                editor = Instantiate(actionRootEditorTemplate);
                ActionEditorBoolsFalse(editor);
                editor.isRootBase = true;
            }
            else
            {
                editor = Instantiate(actionEditorTemplate);
                ActionEditorBoolsFalse(editor);
            }

            // Every editor gets a drag component. The 'as' cast yields null when the root editor
            // is not a TA_ProgramEditPanel.
            editor.gameObject.AddComponent<TA_ProgramActionEditorDragComponent>().parent = this.rootEditor as TA_ProgramEditPanel;

            // The editor translates its text keys through the localization manager.
            editor.onLocalization = TA_LocalizationManager.Instance.GetString;
            return editor;
        }

        private void ActionEditorBoolsFalse(ActionEditor editor)
        {
            editor.isCombined = false;
            editor.isCompare = false;
            editor.isInputStatic = false;
            editor.isVariable = false;
            editor.isRootBase = false;
        }

        /// <summary>
        /// 根據指令(action)序列編程Editor建構Editor
        /// </summary>
        /// <param name="action"></param>
        public ActionEditor CreateAction(AbstractAction action, ActionEditor parentEditor, bool addActionToParent = false)
        {
            // This cast is used only when addActionToParent is true.
            var parentAction = parentEditor.action as CombinedAction;
            var targetPanel = parentEditor.subActionPanel;

            var newEditor = CreateAction(action.GetType());

            //設定顏色
            var notationConfig = TA_ProgramManager.Instance.programConfig;
            // The editor's color comes from the list type the program config assigns to the
            // action's runtime type.
            var listType = notationConfig.GetListType(action.GetType());

            if (currentEnv != null)
            {
                // When an Env is selected, every action built here is bound to its actor.
                action.SetActor(currentEnv.actor);
            }

            newEditor.SetAction(action, listType.typeColor, true);
            // The icon is looked up from the action info registered under the editor GameObject's
            // name.
            newEditor.SetIcon(VM.instance.GetActionInfo(newEditor.name).iconName);
            newEditor.parentActionEditor = parentEditor;
            parentEditor.subActionEditorList.Add(newEditor);
            // Callers rebuilding an existing program pass false, since the action is already among
            // its parent's steps.
            if (addActionToParent)
            {
                parentAction.AddChild(action);
            }

            //Field字段
            foreach (var actionFiled in action.fieldActions)
            {
                // Each field action gets its own child editor, built recursively without being
                // added as a step. That editor then takes the place of the input field at the
                // action's inputFieldIndex. For example, an index of 1 replaces the second entry
                // of fieldEditorList.
                var variableEditor = CreateAction(actionFiled, newEditor);

                var variableAction = variableEditor.action as VariableActionBase;
                var filedEditor = newEditor.fieldEditorList[variableAction.inputFieldIndex];

                newEditor.ReplaceInputFieldByVariable(variableEditor, filedEditor as InputFieldEditor);
            }

            //條件變數action
            foreach (var conditionAction in action.conditionActions)
            {
                // Condition actions work the same way, replacing the field at conditionIndex with
                // a condition editor.
                var conditionEditor = CreateAction(conditionAction, newEditor);

                var conditionVariableAction = conditionEditor.action as ConditionVariableActionBase;
                var filedEditor = newEditor.fieldEditorList[conditionVariableAction.conditionIndex];

                newEditor.ReplaceConditionVariableFieldByConditionVariableAction(conditionEditor, filedEditor as ConditionVariableField);
            }

            // Passing false keeps the editor's local position, rotation and scale rather than its
            // world values.
            newEditor.transform.SetParent(targetPanel, false);

            //如果把編輯器加到最上層，就設為action設定過的位置。
            if (parentEditor == rootEditor)
            {
                // Only top-level editors are moved to the position stored in the action. Nested
                // editors stay where SetParent placed them.
                newEditor.transform.localPosition = new Vector3(action.pos_x, action.pos_y, 0);
            }

            if (action is CombinedAction)
            {
                // Nested steps are built depth-first, and each becomes a child of this editor.
                foreach (var actionStep in (action as CombinedAction).actionSteps)
                {
                    CreateAction(actionStep, newEditor);
                }
            }

            return newEditor;
        }

        /// <summary>
        /// 比較底層的創造Editor核心方法
        /// </summary>
        /// <param name="info"></param>
        /// <param name="editable"></param>
        /// <returns></returns>
        public ActionEditor CreateActionEditor(ActionInfo info, bool editable = true)
        {
            // Unlike the rebuild path, this builds an editor from an ActionInfo. It dereferences
            // currentEnv, so an Env must be selected.
            var editor = CreateAction(info.type);

            //設定顏色
            var notationConfig = TA_ProgramManager.Instance.programConfig;
            var listType = notationConfig.GetListType(info.type);

            editor.SetData(info, currentEnv.actor, listType.typeColor, editable);
            return editor;
        }
        //UI拖拉動作 觸動生成程式
        public void CreateAction(ActionInfo info, GameObject pointerGameObject)
        {
            // Dragging in a new action does nothing when no actor is selected.
            if (currentEnv == null)
            {
                return;
            }
                        
            //使用點擊拖拉的物件 決定生成的Action要Attach到哪個Action位置
            var currentActionEditor = pointerGameObject.GetComponentInParent<ActionEditor>();
            if (currentActionEditor == null)
            {
                return;
            }

            // The loop climbs parent editors until it finds one holding a CombinedAction, so a
            // drop on a nested field or a simple step lands in its enclosing container.
            while (!(currentActionEditor.action is CombinedAction))
            {
                currentActionEditor = currentActionEditor.parentActionEditor;
            }
            var targetPanel = currentActionEditor.subActionPanel;

            var newEditor = CreateActionEditor(info, true);
            newEditor.parentActionEditor = currentActionEditor;
            // Here the action is new, so it is added both to the editor list and to the
            // container's steps.
            currentActionEditor.subActionEditorList.Add(newEditor);
            (currentActionEditor.action as CombinedAction).AddChild(newEditor.action);

            //將創建的Action專案給歸類到下層
            newEditor.transform.SetParent(targetPanel, false);
        }

        #endregion

        #region appear
        /// <summary>
        /// show
        /// </summary>
        public void Show(bool show)
        {
            if (show)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
        public void Show()
        {
            view.SetActive(true);

            if (currentEnv != null && currentEnv.actor != null)
            {
                // Showing the view always rebuilds the editors for the current actor, so changes
                // made while hidden appear.
                SetActor(currentEnv.actor as TA_Actor, true);
            }
            // All toggles in the view's first ToggleGroup are turned off, so no toggle stays
            // selected.
            view.GetComponentInChildren<ToggleGroup>().SetAllTogglesOff();
            if (notiyModelText)
            {
                notiyModelText.SetActive(false);
            }
        }
        /// <summary>
        /// hide
        /// </summary>
        public void Hide()
        {
            view.SetActive(false);
            if (notiyModelText)
            {
                notiyModelText.SetActive(true);
            }
        }

        #endregion

        public void ClearAllVariableEditorsText()
        {
            // Clears the variable box of every VariableEditor found under this object.
            var variableEditors = GetAllVariables();
            if (variableEditors != null)
            {
                for (int i = 0; i < variableEditors.Length; i++)
                {
                    variableEditors[i].variableBox.Clear();
                }
            }
        }

        public VariableEditor[] GetAllVariables()
        {
            // Passing true includes editors on inactive objects.
            return this.transform.GetComponentsInChildren<VariableEditor>(true);
        }
    }

    /// <summary>
    /// Marker attribute with no members.
    /// </summary>
    public class UnityEditorOnly : Attribute
    {

    }
}
