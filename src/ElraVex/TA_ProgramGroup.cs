/*
 * Builds the palette of action blocks for the tab chosen in a toggle group. Awake hooks every
 * child that has both a Toggle and a TA_ProgramTab, so that switching a tab on rebuilds the
 * palette through OnToggle and switching it on or off swaps its sprite. OnToggle destroys the
 * previous palette editors and creates new ones from the program config for that tab's program
 * type, parenting them under rootTransform.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using EvraNor.VMAction;
using EvraNor.VMEditor;


namespace ElraVex
{
    public class TA_ProgramGroup : MonoBehaviour
    {
        public ToggleGroup toggleGroup;
        TA_ProgramView programView;
        public Transform rootTransform;
        /// <summary>
        /// Editors created for the current tab, destroyed and cleared before each rebuild.
        /// </summary>
        List<ActionEditor> actionEditorList = new List<ActionEditor>();
        public GameObject listPanelRoot;

        public GameObject sensingTab;

        void Awake()
        {
            foreach (var trans in toggleGroup.transform)
            {
                var toggle = (trans as Transform).GetComponent<Toggle>();
                var tab = (trans as Transform).GetComponent<TA_ProgramTab>();
                
                var img = (trans as Transform).GetComponent<Image>();
                // Sprite captured at wiring time and restored when the tab is switched off.
                var normal = img.sprite;
                if (toggle != null && tab != null)
                {
                    toggle.onValueChanged.AddListener((on) =>
                    {
                        if(on)
                            OnToggle(tab);
                        img.sprite = on ? toggle.spriteState.highlightedSprite : normal;
                    });
                    // The tab with program type Sensing is stored in sensingTab, replacing any
                    // value set in the inspector.
                    if(tab.programType == "Sensing")
                    {
                        sensingTab = tab.gameObject;
                    }
                }
            }
        }

        private void OnDisable()
        {
            listPanelRoot.SetActive(false);
        }

        void OnToggle(TA_ProgramTab tab)
        {
            // The program view is fetched lazily; without it nothing is destroyed or built.
            if(programView == null)
            {
                programView = TA_EditorApplication.GetWindow(EditorWindowType.ProgramView) as TA_ProgramView;
            }
            if(programView == null)
            {
                return;
            }

            foreach(var editor in actionEditorList)
            {
                if(editor != null)
                {
                    Destroy(editor.gameObject);
                }
            }
            actionEditorList.Clear();

            var programConfig = TA_ProgramManager.Instance.programConfig;
            if(programConfig != null)
            {
                var list = programConfig.GetActionList(tab.programType);
                if(list != null)
                {
                    // The list panel is shown only when the config has a list for this type; the
                    // old editors are gone either way.
                    listPanelRoot.SetActive(true);
                    foreach(var action in list)
                    {
                        var info = EvraNor.VM.instance.GetActionInfo(action.ActionName);
                        // Actions hidden by the config, or unknown to the VM, are skipped.
                        if(info != null && action.show)
                        {
                            var editor = programView.CreateActionEditor(info, false);
                            if (editor != null)
                            {
                                editor.transform.SetParent(rootTransform, false);
                                actionEditorList.Add(editor);
                            }
                        }
                    }
                }
            }
        }
    }
}
