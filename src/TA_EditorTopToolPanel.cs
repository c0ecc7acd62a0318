/*
 * Runs the editor's top toolbar by wiring its buttons, toggles and shortcut keys to the scene,
 * undo, play and VR services. OnEnable subscribes every handler and OnDisable removes the same
 * set, so the panel reacts only while it is active. Play, VR play and stop swap the EditorTools
 * and RuntimeTools groups and set TA_EditorApplication.IsPlaying, which then gates the shortcuts
 * in Update and the Save button. The four tool toggles act as one exclusive group, kept in step
 * with TA_EditorRunTimeTools.Current through the m_handleValueChange guard. Whether Save is
 * interactable also serves as the unsaved-changes signal for the back button, and a quit is held
 * until a confirm dialog is answered.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;
using ElraVex;

    public class TA_EditorTopToolPanel : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and returned by instance; when more than one panel awakens, the last one is
        /// kept.
        /// </summary>
        private static TA_EditorTopToolPanel _instance;
        public Button PlayBtn;
        public Toggle VRToggle;
        public Button VRPlayButton;
        public Button StopBtn;
        public Button SaveBtn;
        public Button SaveAsBtn;
        public Button ExportBtn;
        public Button BackBtn;
        public Button HelpBtn;
        public Button UndoBtn;
        public Button RedoBtn;
        public Button VenueBtn;
        public Button CourseBtn;
        public Button LockCamBtn;
        /// <summary>
        /// Label under LockCamBtn, found once in OnEnable and rewritten by SetLockCamBtnState to
        /// read lock or unlock.
        /// </summary>
        Text lockText;
        public TA_ExposeToEditor curExpose;//锁定摄像机对应物体脚本


        [SerializeField]
        public Dialog ConfirmDialogTemplate;

        public Toggle ViewToggle;
        public Toggle MoveToggle;
        public Toggle RotateToggle;
        public Toggle ScaleToggle;
        public GameObject RuntimeTools;
        public GameObject EditorTools;
        public GameObject GridShow;
        public TA_ProgramView ProgramView;
        public RectTransform hoverShowTextGameObject;
        public Notify notify;
        /// <summary>
        /// Seconds a course goal notification stays on screen in ShowCourseKeyPointDialogNotify.
        /// </summary>
        public float keyPointHideTime = 8f;
        /// <summary>
        /// Re-entry guard for the tool toggles: while false, the toggle handlers and
        /// OnRuntimeToolChanged return at once, so the isOn writes made by one handler don't set
        /// off further handlers.
        /// </summary>
        private bool m_handleValueChange = true;
        public KeyCode UndoKey = KeyCode.Z;
        public KeyCode RedoKey = KeyCode.Y;
        public KeyCode SaveKey = KeyCode.S;
        public KeyCode OpenKey = KeyCode.O;

        public static TA_EditorTopToolPanel instance
        {
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// Shortcut modifier read by Update for undo, redo and save; it always returns
        /// RuntimeModifierKey, so EditorModifierKey plays no part in the shortcuts.
        /// </summary>
        public KeyCode ModifierKey
        {
            get
            {
                return RuntimeModifierKey;
            }
        }
        public KeyCode RuntimeModifierKey = KeyCode.LeftControl;
        public KeyCode EditorModifierKey = KeyCode.LeftShift;
        /// <summary>
        /// Awake runs before OnEnable and Start, so other objects can reach the panel through
        /// instance once it has awakened.
        /// </summary>
        void Awake()
        {
            _instance = this;
        }
        // Use this for initialization
        void Start()
        {

        }
        void OnEnable()
        {

            // This sync runs before this class's toggle listeners are added below, so setting isOn
            // here calls none of the toggle handlers.
            OnRuntimeToolChanged();
            TA_EditorRunTimeTools.ToolChanged += OnRuntimeToolChanged;
            if (ViewToggle != null)
            {
                ViewToggle.onValueChanged.AddListener(OnViewToggleValueChanged);
            }
            if (MoveToggle != null)
            {
                MoveToggle.onValueChanged.AddListener(OnMoveToggleValueChanged);
            }
            if (RotateToggle != null)
            {
                RotateToggle.onValueChanged.AddListener(OnRotateToggleValueChanged);
            }
            if (ScaleToggle != null)
            {
                ScaleToggle.onValueChanged.AddListener(OnScaleToggleValueChanged);
            }
            if (VenueBtn != null)
            {
                VenueBtn.onClick.AddListener(OnVenueBtnClicked);
            }
            if (PlayBtn != null)
            {
                PlayBtn.onClick.AddListener(OnPlayBtnClicked);
            }
            if (VRPlayButton != null)
            {
                VRPlayButton.onClick.AddListener(OnVRPlayBtnClicked);
            }
            if (VRToggle != null)
            {
                VRToggle.onValueChanged.AddListener(OnVRToggleValueChanged);
            }
            if (StopBtn != null)
            {
                StopBtn.onClick.AddListener(OnStopBtnClicked);
            }
            if (SaveBtn != null)
            {
                SaveBtn.onClick.AddListener(OnSaveBtnClicked);
            }
            if (SaveAsBtn != null)
            {
                SaveAsBtn.onClick.AddListener(OnSaveAsBtnClicked);
            }
            if (ExportBtn != null)
            {
                ExportBtn.onClick.AddListener(OnExportBtnClicked);
            }
            if (BackBtn != null)
            {
                BackBtn.onClick.AddListener(OnBackBtnClicked);
                Text label = BackBtn.GetComponentInChildren<Text>();
                // The back label depends on the current venue's static config: an empty
                // courseIconList gives KEY_HOME, and any other value gives KEY_COURSE.
                TA_VenueStaticConfig data = TA_VenueConfig.Instance.GetVenueStaticData(TA_ProjectManager.Instance.GetVenueTypeByName(TA_EditorApplication.CurrentVenueName));
                if (string.IsNullOrEmpty(data.courseIconList))
                {
                    label.text = TA_LocalizationManager.Instance.GetString("KEY_HOME");
                }
                else
                {
                    label.text = TA_LocalizationManager.Instance.GetString("KEY_COURSE");
                }
            }
            if (HelpBtn != null)
            {
                HelpBtn.onClick.AddListener(OnHelpBtnClicked);
            }

            if (CourseBtn != null)
            {
                CourseBtn.onClick.AddListener(OnCourseBtnClicked);
                // The course button can be clicked only when the current course item has a
                // non-empty resURL.
                CourseBtn.interactable = !string.IsNullOrEmpty(TA_EditorApplication.m_currentCourseItem.resURL);
            }

            if (UndoBtn != null)
            {
                UndoBtn.onClick.AddListener(OnUndoBtnClicked);
            }
            if (RedoBtn != null)
            {
                RedoBtn.onClick.AddListener(OnRedoBtnClicked);
            }
            if (LockCamBtn != null)
            {
                LockCamBtn.onClick.AddListener(OnLockCameraBtnClicked);
                if (lockText == null)
                {
                    // Passing true includes inactive children, so the label is found even while it
                    // is hidden; it is looked up once and then kept.
                    lockText = LockCamBtn.transform.GetComponentInChildren<Text>(true);
                }
            }
            // Refresh undo, redo and save on enable, since the history may have changed while the
            // panel was disabled and no event reached it.
            UpdateUndoRedoButtonsState();
            UpdateLoadSaveButtonsState();
            TA_EditorUndo.UndoCompleted += OnUndoCompleted;
            TA_EditorUndo.RedoCompleted += OnRedoCompleted;
            TA_EditorUndo.StateChanged += OnStateChanged;
            // Each subscription here has its removal in OnDisable; keep the two lists matched so
            // that a disabled panel gets no static events.
            EvraNor.VM.instance.onStopped += OnVMStopped;
            // Application.wantsToQuit lets OnWantsToQuit cancel a quit by returning false.
            Application.wantsToQuit += OnWantsToQuit;
        }

        void OnDisable()
        {
            TA_EditorRunTimeTools.ToolChanged -= OnRuntimeToolChanged;
            if (ViewToggle != null)
            {
                ViewToggle.onValueChanged.RemoveListener(OnViewToggleValueChanged);
            }
            if (MoveToggle != null)
            {
                MoveToggle.onValueChanged.RemoveListener(OnMoveToggleValueChanged);
            }
            if (RotateToggle != null)
            {
                RotateToggle.onValueChanged.RemoveListener(OnRotateToggleValueChanged);
            }
            if (ScaleToggle != null)
            {
                ScaleToggle.onValueChanged.RemoveListener(OnScaleToggleValueChanged);
            }
            if (VenueBtn != null)
            {
                VenueBtn.onClick.RemoveListener(OnVenueBtnClicked);
            }
            if (PlayBtn != null)
            {
                PlayBtn.onClick.RemoveListener(OnPlayBtnClicked);
            }
            if (VRPlayButton != null)
            {
                VRPlayButton.onClick.RemoveListener(OnVRPlayBtnClicked);
            }
            if (StopBtn != null)
            {
                StopBtn.onClick.RemoveListener(OnStopBtnClicked);
            }
            if (VRToggle != null)
            {
                VRToggle.onValueChanged.RemoveListener(OnVRToggleValueChanged);
            }
            if (SaveBtn != null)
            {
                SaveBtn.onClick.RemoveListener(OnSaveBtnClicked);
            }
            if (ExportBtn != null)
            {
                ExportBtn.onClick.RemoveListener(OnExportBtnClicked);
            }
            if (SaveAsBtn != null)
            {
                SaveAsBtn.onClick.RemoveListener(OnSaveAsBtnClicked);
            }
            if (BackBtn != null)
            {
                BackBtn.onClick.RemoveListener(OnBackBtnClicked);
            }
            if (HelpBtn != null)
            {
                HelpBtn.onClick.RemoveListener(OnHelpBtnClicked);
            }

            if (CourseBtn != null)
            {
                CourseBtn.onClick.RemoveListener(OnCourseBtnClicked);
            }

            if (UndoBtn != null)
            {
                UndoBtn.onClick.RemoveListener(OnUndoBtnClicked);
            }
            if (RedoBtn != null)
            {
                RedoBtn.onClick.RemoveListener(OnRedoBtnClicked);
            }
            if (LockCamBtn != null)
            {
                LockCamBtn.onClick.RemoveListener(OnLockCameraBtnClicked);
            }
            TA_EditorUndo.UndoCompleted -= OnUndoCompleted;
            TA_EditorUndo.RedoCompleted -= OnRedoCompleted;
            TA_EditorUndo.StateChanged -= OnStateChanged;
            EvraNor.VM.instance.onStopped -= OnVMStopped;
            Application.wantsToQuit -= OnWantsToQuit;
        }
        /// <summary>
        /// Runs when the VM stops without the stop button. It returns the panel to edit mode, and
        /// because IsPlaying is now false, OnStateChanged can enable Save again.
        /// </summary>
        void OnVMStopped()
        {

            TA_EditorApplication.IsPlaying = false;

            if (EditorTools != null)
                EditorTools.SetActive(true);
            if (RuntimeTools != null)
                RuntimeTools.SetActive(false);
            GridShow.SetActive(true);
            OnStateChanged();
        }
        /// <summary>
        /// Stops the program view, leaves play mode and shows the editor tools and grid again.
        /// Update also calls it when Escape is pressed during VR play, so it stops VR play too when
        /// that is running.
        /// </summary>
        void OnStopBtnClicked()
        {
            if (ProgramView != null)
            {
                ProgramView.Stop();
            }

            TA_EditorApplication.IsPlaying = false;
            // Clearing the selection here and in the play handlers means no object stays selected
            // across a switch between edit and play mode.
            TA_EditorSelection.activeObject = null;
            EditorTools.SetActive(true);
            RuntimeTools.SetActive(false);
            GridShow.SetActive(true);
            // Save depends on IsPlaying, so its state is refreshed after IsPlaying is set to
            // false.
            OnStateChanged();
            if (VRManager.instance != null && VRManager.instance.IsPlaying)
            {
                VRManager.instance.stopPlay();
            }
        }
        /// <summary>
        /// Enters play mode: all programs start, the selection is cleared, and the runtime tools
        /// replace the editor tools and grid. With IsPlaying true, Update skips every shortcut
        /// except the VR Escape check.
        /// </summary>
        void OnPlayBtnClicked()
        {

            if (ProgramView != null)
            {
                ProgramView.PlayAll(true);
            }
            TA_EditorApplication.IsPlaying = true;
            TA_EditorSelection.activeObject = null;
            RuntimeTools.SetActive(true);
            EditorTools.SetActive(false);
            GridShow.SetActive(false);
        }

        void OnVRPlayBtnClicked()
        {
            // Play doesn't start here: the VR export dialog gets PlayOnDapeng as its callback, and
            // play begins only when the dialog calls it.
            TA_Editor.Instance.ShowVRExportDialog(true, PlayOnDapeng);
        }

        /// <summary>
        /// Starts VR play and the programs, then switches to the runtime tools; it does nothing
        /// when no VRManager instance exists.
        /// </summary>
        private void PlayOnDapeng()
        {
            if (VRManager.instance != null)
            {
                VRManager.instance.startPlay();
                if (ProgramView != null)
                {
                    ProgramView.PlayAll(true);
                }
                TA_EditorApplication.IsPlaying = true;
                TA_EditorSelection.activeObject = null;
                RuntimeTools.SetActive(true);
                EditorTools.SetActive(false);
            }
        }
        /// <summary>
        /// On turns VR play and the programs on and shows the runtime tools; off stops both and
        /// returns to the editor tools. Without a VRManager instance the toggle changes nothing.
        /// </summary>
        void OnVRToggleValueChanged(bool value)
        {
            if (VRManager.instance != null)
            {
                Debug.Log("OnVRBtnClicked");
                if (value)
                {
                    VRManager.instance.startPlay();
                    TA_EditorApplication.IsPlaying = true;
                    TA_EditorSelection.activeObject = null;
                    if (ProgramView != null)
                    {
                        ProgramView.PlayAll(true);
                    }
                    TA_EditorSelection.activeObject = null;
                    RuntimeTools.SetActive(true);
                    EditorTools.SetActive(false);
                }
                else
                {
                    VRManager.instance.stopPlay();
                    TA_EditorApplication.IsPlaying = false;
                    TA_EditorSelection.activeObject = null;
                    if (ProgramView != null)
                    {
                        ProgramView.Stop();
                    }
                    TA_EditorSelection.activeObject = null;
                    EditorTools.SetActive(true);
                    RuntimeTools.SetActive(false);
                }
            }
        }
        void OnSaveBtnClicked()
        {
            TA_SceneManager.Instance.Save();
        }
        void OnExportBtnClicked()
        {
            TA_SceneManager.Instance.Export();
        }

        void OnLoadBtnClicked()
        {
        }
        void OnSaveAsBtnClicked()
        {
            TA_SceneManager.Instance.SaveAs();
        }

        /// <summary>
        /// Set only by the yes button of the quit dialog; once it is true, OnWantsToQuit lets the
        /// quit go on and OnApplicationQuit returns early.
        /// </summary>
        bool m_quitConfirmed;

        /// <summary>
        /// A quit waits for the user's answer: it is cancelled while the confirm dialog asks, and
        /// the yes button quits again, confirmed.
        /// </summary>
        bool OnWantsToQuit()
        {
            if (!m_quitConfirmed)
                OnApplicationQuit();
            return m_quitConfirmed;
        }

        /// <summary>
        /// Unity also sends OnApplicationQuit as a MonoBehaviour message when the application
        /// really quits; by then the flag is set, so the early return keeps the dialog from showing
        /// again.
        /// </summary>
        void OnApplicationQuit()
        {
            // Asks the user to confirm quitting. Application.Quit runs only when the yes button is
            // chosen; once confirmed, the quit goes on without asking again.
            if (m_quitConfirmed)
                return;
            // No is the focused button, so taking the default answer closes the dialog and keeps
            // the application open.
            ShowDialogModal(string.Empty, TA_LocalizationManager.Instance.GetString("KEY_QUIT_CONFIRM"), new DialogActions
                {
                    { TA_LocalizationManager.Instance.GetString("KEY_YES"), () => { m_quitConfirmed = true; Application.Quit(); return true; } },
                    { TA_LocalizationManager.Instance.GetString("KEY_NO"), Dialog.Close}
                }, TA_LocalizationManager.Instance.GetString("KEY_NO"));
        }

        /// <summary>
        /// Stops the VM first so nothing keeps running while the exit is decided. An interactable
        /// Save button is taken to mean unsaved changes and brings up a three-way dialog; otherwise
        /// the panel exits straight away.
        /// </summary>
        void OnBackBtnClicked()
        {
            EvraNor.VM.instance.Stop();
            if (SaveBtn.IsInteractable())
            {
                // Save only saves and doesn't exit, No Save exits without saving, and Cancel, the
                // focused button, closes the dialog.
                ShowDialogModal(string.Empty, TA_LocalizationManager.Instance.GetString("KEY_UNSAVED_WORLD"), new DialogActions
                {
                    { TA_LocalizationManager.Instance.GetString("KEY_SAVE"), () => { OnSaveBtnClicked(); return true; } },
                    { TA_LocalizationManager.Instance.GetString("KEY_NO_SAVE"), () => { OnExitBtnClicked(); return true; } },
                    { TA_LocalizationManager.Instance.GetString("KEY_CANCEL"), Dialog.Close}
                }, TA_LocalizationManager.Instance.GetString("KEY_CANCEL"));
            }
            else
            {
                OnExitBtnClicked();
            }
        }
        /// <summary>
        /// Clears the guide before TA_SceneManager.Instance.Return leaves the scene.
        /// </summary>
        private void OnExitBtnClicked()
        {
            TA_FTEManager.Instance.ClearGuide();
            TA_SceneManager.Instance.Return();
        }

        /// <summary>
        /// With the three handlers below, keeps the four tool toggles exclusive and keeps the
        /// runtime tool in step with them.
        /// </summary>
        void OnViewToggleValueChanged(bool value)
        {
            if (!m_handleValueChange) {
                return;
            }
            // Turning View on makes it the current tool and turns the other three off with the
            // guard down, so their handlers return at once and don't change the tool again.
            if (value)
            {
                TA_EditorRunTimeTools.Current = EditorRuntimeTool.View;
                m_handleValueChange = false;
                RotateToggle.isOn = false;
                ScaleToggle.isOn = false;
                MoveToggle.isOn = false;
                m_handleValueChange = true;
            }
            else
            {
                // Turning off the active tool's own toggle is undone here: it is switched back on,
                // which re-enters with value true and sets the same tool again. Clicking an
                // already-on View toggle therefore ends with View still current and on, not with
                // all four off.
                if (TA_EditorRunTimeTools.Current == EditorRuntimeTool.View)
                {
                    ViewToggle.isOn = true;
                }
            }

        }
        /// <summary>
        /// Follows the View handler step for step with Move as the tool; the Rotate and Scale
        /// handlers do the same for their tools.
        /// </summary>
        void OnMoveToggleValueChanged(bool value)
        {
            if (!m_handleValueChange)
            {
                return;
            }
            if (value)
            {
                TA_EditorRunTimeTools.Current = EditorRuntimeTool.Move;
                m_handleValueChange = false;
                RotateToggle.isOn = false;
                ScaleToggle.isOn = false;
                ViewToggle.isOn = false;
                m_handleValueChange = true;
            }
            else
            {
                if (TA_EditorRunTimeTools.Current == EditorRuntimeTool.Move)
                {
                    MoveToggle.isOn = true;
                }
            }

        }
        void OnRotateToggleValueChanged(bool value)
        {
            if (!m_handleValueChange)
            {
                return;
            }
            if (value)
            {
                TA_EditorRunTimeTools.Current = EditorRuntimeTool.Rotate;
                m_handleValueChange = false;
                ViewToggle.isOn = false;
                ScaleToggle.isOn = false;
                MoveToggle.isOn = false;
                m_handleValueChange = true;
            }
            else
            {
                if (TA_EditorRunTimeTools.Current == EditorRuntimeTool.Rotate)
                {
                    RotateToggle.isOn = true;
                }
            }

        }
        void OnScaleToggleValueChanged(bool value)
        {
            if (!m_handleValueChange)
            {
                return;
            }
            if (value)
            {
                TA_EditorRunTimeTools.Current = EditorRuntimeTool.Scale;
                m_handleValueChange = false;
                ViewToggle.isOn = false;
                RotateToggle.isOn = false;
                MoveToggle.isOn = false;
                m_handleValueChange = true;
            }
            else
            {
                if (TA_EditorRunTimeTools.Current == EditorRuntimeTool.Scale)
                {
                    ScaleToggle.isOn = true;
                }
            }

        }
        void OnVenueBtnClicked()
        {
            TA_Editor.Instance.ShowVenuePropertyDialog(true);
        }

        void OnInspectorToggleValueChanged(bool value)
        {
            TA_Editor.Instance.ShowHierarchyWindow(value);
        }
        void OnBackToggleValueChanged(bool value)
        {
            TA_SceneManager.Instance.Return();
        }

        /// <summary>
        /// Copies TA_EditorRunTimeTools.Current into the toggles when the tool changes elsewhere,
        /// and is skipped while a toggle handler has the guard down. A write that changes a toggle
        /// calls its handler: with Current = Move, a View toggle switched off does nothing because
        /// View isn't current, while Move switched on sets Move again and clears the others under
        /// the guard.
        /// </summary>
        void OnRuntimeToolChanged()
        {
            if (!m_handleValueChange)
            {
                return;
            }

            if (ViewToggle != null)
            {

                ViewToggle.isOn = (TA_EditorRunTimeTools.Current == EditorRuntimeTool.View);

            }
            if (MoveToggle != null)
            {
                MoveToggle.isOn = (TA_EditorRunTimeTools.Current == EditorRuntimeTool.Move);
            }
            if (RotateToggle != null)
            {
                RotateToggle.isOn = (TA_EditorRunTimeTools.Current == EditorRuntimeTool.Rotate);
            }
            if (ScaleToggle != null)
            {
                ScaleToggle.isOn = (TA_EditorRunTimeTools.Current == EditorRuntimeTool.Scale);
            }
        }
        /// <summary>
        /// Toggles the scene view's input lock. Locking points the camera at curExpose's transform,
        /// so SetLockCamBtnState must have set curExpose first. Unlocking frees input and camera,
        /// then hides the button and clears curExpose only when curExpose is set but has no
        /// TA_SelectionGizmo.
        /// </summary>
        public void OnLockCameraBtnClicked()
        {
            if (!TA_Editor.Instance.SceneView.Is_LockInput) //lock input
            {
                TA_Editor.Instance.SceneView.LockInput();
                // SetLockCamBtnState reads Is_LockInput for the label, so LockInput has to run
                // first for the label to read unlock.
                SetLockCamBtnState(true);

                TA_SceneCamera.Instance.LockCamera(curExpose.transform);//锁定摄像机对应物体脚本
            }
            else //unlock input
            {
                TA_Editor.Instance.SceneView.UnlockInput();
                SetLockCamBtnState(true);

                TA_SceneCamera.Instance.UnLockCamera();
                if (curExpose != null)
                {
                    if (curExpose.GetComponent<TA_SelectionGizmo>() == null || curExpose == null)//点到场景其他地方
                    {
                        SetLockCamBtnState(false);
                    }
                }
            }
        }
        /// <summary>
        /// Shows or hides the lock button and sets its label from the scene view's current lock
        /// state. A true state with an object makes that object the new lock target, true with null
        /// keeps the old target, and false clears the target.
        /// </summary>
        public void SetLockCamBtnState(bool state, TA_ExposeToEditor curExpEdit = null)
        {
            SetLockGameObjectState(state);
            if (lockText != null && TA_Editor.Instance != null)
            {
                lockText.text = TA_Editor.Instance.SceneView.Is_LockInput ? TA_LocalizationManager.Instance.GetString("KEY_UNLOCK_CAMERA") : TA_LocalizationManager.Instance.GetString("KEY_LOCK_CAMERA");
            }
            if (state && curExpEdit != null)
            {
                curExpose = curExpEdit;
            }
            if (state == false)
            {
                curExpose = null;
            }
        }      
        /// <summary>
        /// Changes only whether the lock button is active; its label and the lock target are left
        /// as they are.
        /// </summary>
        public void SetLockGameObjectState(bool state)
        {
            LockCamBtn.gameObject.SetActive(state);
        }
        void OnHelpBtnClicked()
        {
            TA_Editor.Instance.ShowHelpPopupDialog(true);
        }

        void OnCourseBtnClicked()
        {
            TA_Editor.Instance.ShowCourseDialog(true);
        }
        void OnUndoBtnClicked()
        {
            TA_EditorUndo.Undo();
        }
        void OnRedoBtnClicked()
        {
            TA_EditorUndo.Redo();
        }

        /// <summary>
        /// Undo, redo and any change of undo state all refresh the same buttons, because Save's
        /// state follows the undo history as well.
        /// </summary>
        void OnStateChanged()
        {
            UpdateUndoRedoButtonsState();
            UpdateLoadSaveButtonsState();
        }

        void OnRedoCompleted()
        {
            UpdateUndoRedoButtonsState();
            UpdateLoadSaveButtonsState();
        }
        void OnUndoCompleted()
        {
            UpdateUndoRedoButtonsState();
            UpdateLoadSaveButtonsState();
        }

        void UpdateUndoRedoButtonsState()
        {
            if (UndoBtn != null)
            {
                UndoBtn.interactable = TA_EditorUndo.CanUndo;
            }
            if (RedoBtn != null)
            {
                RedoBtn.interactable = TA_EditorUndo.CanRedo;
            }
        }
        /// <summary>
        /// Save is enabled when there is any history to undo or redo and play mode is off. For
        /// example, one edit followed by an undo leaves CanUndo false but CanRedo true, so Save
        /// stays enabled; in play mode it is disabled whatever the history.
        /// </summary>
        void UpdateLoadSaveButtonsState()
        {
            if (SaveBtn != null)
            {
                SaveBtn.interactable = (TA_EditorUndo.CanRedo || TA_EditorUndo.CanUndo) && !TA_EditorApplication.IsPlaying;
            }
        }

        // Update is called once per frame

        public void Update()
        {
            // Escape during VR play stops it; this check comes before the IsPlaying return so it
            // still works while playing.
            if (VRManager.instance != null && VRManager.instance.IsPlaying)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    OnStopBtnClicked();
                }
            }




            // Every shortcut below is ignored in play mode.
            if (TA_EditorApplication.IsPlaying) return;
            // The else-if chain runs at most one shortcut per frame, tried in the order undo,
            // redo, save, save-as. With the default keys, Ctrl+Z undoes and Ctrl+Y redoes.
            if (TA_InputController.GetKeyDown(UndoKey) && TA_InputController.GetKey(ModifierKey))
            {
                OnUndoBtnClicked();
            }
            else if (TA_InputController.GetKeyDown(RedoKey) && TA_InputController.GetKey(ModifierKey))
            {
                OnRedoBtnClicked();
            }
            else if (TA_InputController.GetKeyDown(SaveKey) && TA_InputController.GetKey(ModifierKey) && !TA_InputController.GetKey(KeyCode.LeftShift) && !TA_InputController.GetKey(KeyCode.RightShift))
            {
                // Plain save fires only with the modifier held and neither Shift key held, so
                // Ctrl+Shift+S falls through to the save-as branch instead of saving.
                OnSaveBtnClicked();
            }
            else if (TA_InputController.GetKey(KeyCode.LeftControl) || TA_InputController.GetKey(KeyCode.RightControl))
            {
                // Save-as checks both Control keys directly rather than ModifierKey, and needs
                // either Shift key held with SaveKey pressed this frame.
                if (TA_InputController.GetKey(KeyCode.LeftShift) || TA_InputController.GetKey(KeyCode.RightShift))
                {
                    if (TA_InputController.GetKeyDown(SaveKey))
                    {
                        OnSaveAsBtnClicked();
                    }
                }
            }
        }
        /// <summary>
        /// Builds a new dialog from ConfirmDialogTemplate on each call and shows it over a white
        /// modal overlay at 60/255 alpha. foucsBtn picks the button to focus, and every caller here
        /// passes that button's localized label.
        /// </summary>
        public void ShowDialogModal(string title, string msg, DialogActions btns, string foucsBtn)
        {
            var dialog = ConfirmDialogTemplate.Template();
            dialog.Show(title, msg, btns, foucsBtn, modalColor: new Color(1, 1, 1, 60f / 255));
        }
        /// <summary>
        /// Shows the current course item's goal text as a notification for keyPointHideTime
        /// seconds, but only when the current venue has a non-empty courseIconList. The
        /// localization key is the item name, then "_GOAL_", then the index padded to two digits:
        /// name "C1" with index 3 gives "C1_GOAL_03".
        /// </summary>
        public void ShowCourseKeyPointDialogNotify()
        {
            // The venue here comes from TA_SceneManager.Instance.CurrentVenue, while OnEnable
            // looks it up through TA_EditorApplication.CurrentVenueName.
            TA_VenueStaticConfig data = TA_VenueConfig.Instance.GetVenueStaticData(TA_SceneManager.Instance.CurrentVenue);
            if (!string.IsNullOrEmpty(data.courseIconList))
            {
                var item = TA_EditorApplication.m_currentCourseItem;

                notify.Template().Show(
                    TA_LocalizationManager.Instance.GetString(item.name + "_GOAL_" + string.Format("{0:D2}", item.index)),
                     keyPointHideTime);
            }
        }
    }
