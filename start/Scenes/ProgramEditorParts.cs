/*
 * Builds the WorkSpace program editor UI in code and returns its TA_ProgramView. Build first makes
 * one set of field-editor templates under an inactive Templates object. It then makes six block
 * templates, and each block, along with the root edit panel, is handed the same field templates
 * through Use. It also builds the tabbed palette, the edit panel with its drop areas, and the play
 * bar. Every object comes from Ui, which prepends a RectTransform to the requested components and
 * sets size and anchored position. Text, Input, Combobox, Slot, Label, MenuButton and Field are
 * thin wrappers over Ui.
 */
using System;
using ElraVex;
using ElraVex.UI;
using EvraNor.VMEditor;
using UIWidgets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The program editor inside the WorkSpace scene: TA_ProgramView, its panels, palette and editor templates.
    /// Layout groups are data only here, so blocks stay where they are dropped: a block dropped on a
    /// slot lands centred on it, hence the slots sit beside the block (Before above, After and In
    /// below) and a block's centre holds no slot. Only a block's fields are placed, side by side.
    /// </summary>
    public static class ProgramEditorParts
    {
        /// <summary>
        /// The palette tabs of the WorkSpace venues (normal and chess lists); Sensing shows in the chess venue only.
        /// </summary>
        static readonly string[] WorkSpaceTabs = { "Event", "Motion", "Looks", "Sound", "Animation", "Control", "Sensing", "Operator", "Variable" };

        /// <summary>
        /// Uses the WorkSpaceTabs list for the palette.
        /// </summary>
        public static TA_ProgramView Build(SceneKit kit, GameObject canvas)
        {
            return Build(kit, canvas, WorkSpaceTabs);
        }

        /// <summary>
        /// The tabs array must not be null, since its Length drives the tab loop; an empty array
        /// builds a palette with no tabs.
        /// </summary>
        public static TA_ProgramView Build(SceneKit kit, GameObject canvas, string[] tabs)
        {
            // The frame a chess cell shows when lit (cells, pieces and chess blocks live in this scene).
            Resources.RegisterPrefab("HighlightFrame", () => new GameObject("HighlightFrame"));
            GameObject root = Ui(canvas, "ProgramView", 420, 0, 1060, 1000, typeof(TA_ProgramView));
            TA_ProgramView view = root.GetComponent<TA_ProgramView>();

            // Everything parented under this object is inactive in the hierarchy once it is
            // switched off, so the field and block templates never show themselves.
            GameObject templates = Ui(root, "Templates", 0, 0, 100, 100);
            templates.SetActive(false);
            // The field templates must exist before any Block call, because Block hands them to
            // each template through Use.
            Templates fields = FieldTemplates(kit, templates);
            // combined adds an In slot and value makes a narrow 120-wide block with no slots:
            // CombinedEditor and RootEditor are combined, VariableEditor and ConditionEditor are
            // value blocks.
            view.actionEditorTemplate = Block(kit, templates, "ActionEditor", fields, false, false);
            view.combinedEditorTemplate = Block(kit, templates, "CombinedEditor", fields, true, false);
            view.actionRootEditorTemplate = Block(kit, templates, "RootEditor", fields, true, false);
            view.inputStaticTemplate = Block(kit, templates, "InputStaticEditor", fields, false, false);
            view.variableTemplate = Block(kit, templates, "VariableEditor", fields, false, true);
            view.conditionVariableTemplate = Block(kit, templates, "ConditionEditor", fields, false, true);
            // Block skips its own LeaveNull call for the name "RootEditor", so only nameBackground
            // is passed here for the root template, not bgIcon.
            kit.LeaveNull(view.actionRootEditorTemplate, "nameBackground");

            // Shown in the scene; TA_SceneManager hides it once the venue has loaded.
            view.view = Ui(root, "view", 0, 0, 1060, 1000);

            // The palette: one toggle a category, the chosen category's blocks below.
            GameObject palette = Ui(view.view, "Palette", -400, 0, 260, 1000, typeof(TA_ProgramGroup));
            TA_ProgramGroup group = palette.GetComponent<TA_ProgramGroup>();
            GameObject tabBar = Ui(palette, "Tabs", 0, 420, 260, 160, typeof(ToggleGroup));
            group.toggleGroup = tabBar.GetComponent<ToggleGroup>();
            // With switch-off allowed, every toggle can be off at once, which matches the tabs
            // starting with isOn false and the block list starting hidden.
            group.toggleGroup.allowSwitchOff = true;
            for (int i = 0; i < tabs.Length; i++)
            {
                // Tabs fill two columns 130 apart and rows 30 apart from y 60 down. For example,
                // i=0 lands at (-65, 60), i=1 at (65, 60), and i=8, "Variable", at (-65, -60).
                GameObject tab = Ui(tabBar, "Tab_" + tabs[i], i % 2 == 0 ? -65 : 65, 60 - (i / 2) * 30, 120, 28, typeof(Image), typeof(Toggle), typeof(TA_ProgramTab));
                tab.GetComponent<TA_ProgramTab>().programType = tabs[i];
                Toggle toggle = tab.GetComponent<Toggle>();
                toggle.isOn = false;
                toggle.group = group.toggleGroup;
                // The label text is looked up by key, for example "Type_Motion" for the Motion
                // tab.
                Label(tab, "Label", 0, 0, 120, 28, "Type_" + tabs[i]);
                // Only a tab named exactly "Sensing" starts inactive, so a tabs array without it
                // shows every tab.
                tab.SetActive(tabs[i] != "Sensing");
            }
            group.listPanelRoot = Ui(palette, "BlockList", 0, -80, 260, 840, typeof(Image));
            group.listPanelRoot.SetActive(false);
            // The blocks container is a child of the hidden list panel, so it is hidden with it.
            group.rootTransform = Ui(group.listPanelRoot, "Blocks", 0, 0, 260, 840).transform;

            // The program area: the root editor; its drop areas take top-level blocks.
            GameObject editPanel = Ui(view.view, "EditPanel", 130, -20, 800, 960, typeof(Image), typeof(TA_ProgramEditPanel));
            TA_ProgramEditPanel panel = editPanel.GetComponent<TA_ProgramEditPanel>();
            for (int i = 0; i < 3; i++)
            {
                // Three In drop areas sit side by side at x -260, 0 and 260, each 250 wide, so
                // there is a 10-unit gap between neighbours.
                Slot(editPanel, "Area" + (i + 1), -260 + i * 260, 300, 250, 340, ActionRaycastComponent.Position.In);
            }
            GameObject content = Ui(editPanel, "Content", 0, 0, 800, 960);
            panel.subActionPanel = content.transform;
            // The content is 960 high, so y -470 puts this 10-high strip against its bottom edge;
            // parameterPanel at y 470 sits at the top edge of the panel.
            panel.emptySpace = Ui(content, "emptySpace", 0, -470, 800, 10).transform;
            panel.parameterPanel = Ui(editPanel, "parameterPanel", 0, 470, 10, 10).transform;
            view.rootEditor = panel;
            panel.background = editPanel.GetComponent<Image>();
            // The root panel shares the same field template instances as the block templates.
            Use(panel, fields);
            kit.LeaveNull(panel, "nameBackground", "bgIcon", "nameText", "menu", "editableMask");

            GameObject bar = Ui(view.view, "ProgramBar", 130, 480, 800, 40);
            Button play = Ui(bar, "ProgramPlay", -100, 0, 80, 30, typeof(Image), typeof(Button)).GetComponent<Button>();
            play.onClick.AddPersistentListener(new UnityAction(view.Play));
            Button stop = Ui(bar, "ProgramStop", 0, 0, 80, 30, typeof(Image), typeof(Button)).GetComponent<Button>();
            stop.onClick.AddPersistentListener(new UnityAction(view.Stop));
            Button playAll = Ui(bar, "ProgramPlayAll", 100, 0, 80, 30, typeof(Image), typeof(Button)).GetComponent<Button>();
            // PlayAll is wired with the fixed argument true.
            playAll.onClick.AddPersistentListener(new UnityAction<bool>(view.PlayAll), true);
            return view;
        }

        /// <summary>
        /// Holds one instance of each field-editor component, built once and shared by reference.
        /// </summary>
        class Templates
        {
            public InputFieldEditor input;
            public VectorFieldEditor vector;
            public VariableEditor variable;
            public MessageEditor message;
            public ListEditor list;
            public ToggleFieldEditor toggle;
            public ConditionVariableField condition;
            public DropFieldEditor drop;
        }

        /// <summary>
        /// One template a field kind, shared by the block templates; the block editors instantiate them.
        /// </summary>
        static Templates FieldTemplates(SceneKit kit, GameObject parent)
        {
            var t = new Templates();
            // The Input field has a 50-wide text box and an InputInner slot over its centre, so a
            // value block can be dropped into the field.
            GameObject input = Field(parent, "Input", 60, typeof(InputFieldEditor));
            t.input = input.GetComponent<InputFieldEditor>();
            t.input.field = Input(input, "field", 0, 0, 50);
            Slot(input, "Slot", 0, 0, 40, 20, ActionRaycastComponent.Position.InputInner);
            Labels(kit, t.input, input, 60);

            GameObject vector = Field(parent, "Vector", 150, typeof(VectorFieldEditor));
            t.vector = vector.GetComponent<VectorFieldEditor>();
            // Three 45-wide inputs at x -50, 0 and 50 fit inside the 150-wide vector field.
            t.vector.vec = new[] { Input(vector, "x", -50, 0, 45), Input(vector, "y", 0, 0, 45), Input(vector, "z", 50, 0, 45) };
            Labels(kit, t.vector, vector, 150);

            GameObject variable = Field(parent, "Variable", 100, typeof(VariableEditor));
            t.variable = variable.GetComponent<VariableEditor>();
            t.variable.variableBox = Combobox(variable, "variableBox");
            t.variable.placeText = Ui(variable, "placeText", 0, 0, 90, 24);
            Labels(kit, t.variable, variable, 100);

            GameObject message = Field(parent, "Message", 100, typeof(MessageEditor));
            t.message = message.GetComponent<MessageEditor>();
            t.message.box = Combobox(message, "box");
            Labels(kit, t.message, message, 100);

            GameObject list = Field(parent, "List", 100, typeof(ListEditor));
            t.list = list.GetComponent<ListEditor>();
            t.list.box = Combobox(list, "box");
            Labels(kit, t.list, list, 100);

            GameObject toggle = Field(parent, "Toggle", 40, typeof(ToggleFieldEditor));
            t.toggle = toggle.GetComponent<ToggleFieldEditor>();
            t.toggle.toggle = Ui(toggle, "toggle", 0, 0, 24, 24, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
            Labels(kit, t.toggle, toggle, 40);

            GameObject condition = Field(parent, "Condition", 80, typeof(ConditionVariableField));
            t.condition = condition.GetComponent<ConditionVariableField>();
            // The condition field's background is itself a ConditionCheck drop slot, kept as bg.
            t.condition.bg = Slot(condition, "bg", 0, 0, 70, 20, ActionRaycastComponent.Position.ConditionCheck);
            Labels(kit, t.condition, condition, 80);

            GameObject drop = Field(parent, "Drop", 100, typeof(DropFieldEditor));
            t.drop = drop.GetComponent<DropFieldEditor>();
            // Field adds only the editor component, so the drop field's Image is added here.
            t.drop.image = drop.AddComponent<Image>();
            t.drop.text = Text(drop, "text", 0, 0, 90, 24);
            Labels(kit, t.drop, drop, 100);
            return t;
        }

        static GameObject Field(GameObject parent, string name, float width, Type editor)
        {
            // All fields are 26 high and are created at the parent's origin.
            return Ui(parent, name, 0, 0, width, 26, editor);
        }

        static void Labels(SceneKit kit, FieldEditor editor, GameObject go, float width)
        {
            kit.LeaveNull(editor, "nameText");
            // The 30-wide prefix and suffix are centred 15 outside each edge, so they just touch
            // the field. For a 60-wide field they sit at x -45 and 45, spanning -60..-30 and
            // 30..60.
            editor.prefixText = Text(go, "prefixText", -width / 2 - 15, 0, 30, 20);
            editor.suffixText = Text(go, "suffixText", width / 2 + 15, 0, 30, 20);
        }

        /// <summary>
        /// A block template. Slots: Before above the block; After (and In, for blocks that hold
        /// blocks) below it; value and condition blocks go into field slots and have none.
        /// </summary>
        static ActionEditor Block(SceneKit kit, GameObject parent, string name, Templates t, bool combined, bool value)
        {
            GameObject go = Ui(parent, name, 0, 0, value ? 120 : 220, 30, typeof(Image), typeof(ActionEditor));
            ActionEditor editor = go.GetComponent<ActionEditor>();
            editor.background = go.GetComponent<Image>();
            // On a 220-wide block the name spans -110..-10 and the parameter panel spans 10..110,
            // splitting the block around its centre.
            editor.nameText = Text(go, "nameText", value ? -30 : -60, 0, value ? 60 : 100, 30);
            editor.parameterPanel = Ui(go, "parameterPanel", value ? 30 : 60, 0, 100, 30, typeof(HorizontalLayoutGroup)).transform;
            editor.subActionPanel = Ui(go, "subActionPanel", 0, 0, 10, 10).transform;
            if (!value)
            {
                // The 8-high Before slot at y 22 spans 18..26, just above the 30-high block's top
                // edge at 15.
                Slot(go, "Before", 0, 22, 220, 8, ActionRaycastComponent.Position.Before);
                if (combined)
                {
                    // In spans 0..80 and After spans -110..-30 at y -40, so both sit below the
                    // block side by side. A plain block's After instead spans the full 220 width.
                    Slot(go, "In", 40, -40, 80, 10, ActionRaycastComponent.Position.In);
                    Slot(go, "After", -70, -40, 80, 10, ActionRaycastComponent.Position.After);
                }
                else
                {
                    Slot(go, "After", 0, -40, 220, 10, ActionRaycastComponent.Position.After);
                }
            }
            GameObject menuButton = Ui(go, "MenuBtn", value ? 55 : 100, 0, 16, 16, typeof(Image), typeof(Button));
            menuButton.GetComponent<Button>().onClick.AddPersistentListener(new UnityAction(editor.ToggleMenu));
            // Four 28-high menu buttons at y 45, 15, -15 and -45 sit 30 apart and fill the panel's
            // 120 height.
            editor.menu = Ui(go, "menu", value ? 95 : 150, 0, 60, 120);
            MenuButton(editor.menu, "Up", 45, new UnityAction(editor.OnMoveUp));
            MenuButton(editor.menu, "Down", 15, new UnityAction(editor.OnMoveDown));
            MenuButton(editor.menu, "Delete", -15, new UnityAction(editor.OnDelete));
            MenuButton(editor.menu, "Fold", -45, new UnityAction(editor.OnHideChildren));
            // The mask covers the whole block and starts inactive.
            editor.editableMask = Ui(go, "editableMask", 0, 0, value ? 120 : 220, 30, typeof(ActionEditorRaycasterMask)).GetComponent<ActionEditorRaycasterMask>();
            editor.editableMask.gameObject.SetActive(false);
            if (name != "RootEditor")
            {
                kit.LeaveNull(editor, "nameBackground", "bgIcon");
            }
            Use(editor, t);
            return editor;
        }

        /// <summary>
        /// These are plain reference assignments, so every editor given the same Templates points
        /// at the same eight component instances.
        /// </summary>
        static void Use(ActionEditor editor, Templates t)
        {
            editor.inputEditor = t.input;
            editor.vectorEditor = t.vector;
            editor.variableEditor = t.variable;
            editor.messageEditor = t.message;
            editor.listEditor = t.list;
            editor.toggleEditor = t.toggle;
            editor.conditionVariableEditor = t.condition;
            editor.dropFieldEditor = t.drop;
        }

        static void MenuButton(GameObject menu, string name, float y, UnityAction call)
        {
            Ui(menu, name, 0, y, 60, 28, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddPersistentListener(call);
        }

        static GameObject Slot(GameObject parent, string name, float x, float y, float w, float h, ActionRaycastComponent.Position pos)
        {
            GameObject go = Ui(parent, name, x, y, w, h, typeof(Image), typeof(ActionRaycastComponent));
            go.GetComponent<ActionRaycastComponent>().pos = pos;
            return go;
        }

        static Combobox Combobox(GameObject parent, string name)
        {
            // The InputField gets its text child first; the Combobox component is added
            // afterwards.
            GameObject go = Ui(parent, name, 0, 0, 90, 24, typeof(Image), typeof(InputField));
            go.GetComponent<InputField>().textComponent = Text(go, "Text", 0, 0, 90, 24);
            Combobox box = go.AddComponent<Combobox>();
            // The toggle button is set by member name through SceneKit.Set rather than by direct
            // assignment.
            SceneKit.Set(box, "toggleButton", Ui(go, "ToggleButton", 50, 0, 16, 24, typeof(Image), typeof(Button)).GetComponent<Button>());
            return box;
        }

        static InputField Input(GameObject parent, string name, float x, float y, float width)
        {
            GameObject go = Ui(parent, name, x, y, width, 24, typeof(Image), typeof(InputField));
            InputField field = go.GetComponent<InputField>();
            field.textComponent = Text(go, "Text", 0, 0, width, 24);
            return field;
        }

        static Text Text(GameObject parent, string name, float x, float y, float w, float h)
        {
            Text text = Ui(parent, name, x, y, w, h, typeof(Text)).GetComponent<Text>();
            // Turning off raycastTarget keeps labels from catching pointer events meant for the
            // buttons, toggles and slots beneath them.
            text.raycastTarget = false;
            return text;
        }

        static void Label(GameObject parent, string name, float x, float y, float w, float h, string key)
        {
            // The text is given a localization key instead of literal text.
            Text(parent, name, x, y, w, h).gameObject.AddComponent<TA_LocalizationText>().KEY = key;
        }

        static GameObject Ui(GameObject parent, string name, float x, float y, float w, float h, params Type[] components)
        {
            // The component list is rebuilt with RectTransform first, so the cast below holds. For
            // example, (Image, Button) becomes [RectTransform, Image, Button], and no components
            // gives just [RectTransform].
            Type[] all = new Type[components.Length + 1];
            all[0] = typeof(RectTransform);
            components.CopyTo(all, 1);
            GameObject go = SceneKit.Child(parent, name, true, all);
            RectTransform rt = (RectTransform)go.transform;
            rt.sizeDelta = new Vector2(w, h);
            rt.anchoredPosition = new Vector2(x, y);
            return go;
        }
    }
}
