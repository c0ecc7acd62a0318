/*
 * Drives the world-map header bar. OnEnable wires each assigned button to its handler and
 * OnDisable removes the same listeners. Update maps keyboard shortcuts onto the open and export
 * handlers. While bSaveProject is false, New and Open first ask in a localized modal dialog
 * whether to save, and route the answer to callbacks that return true. Exit and quit ask for a
 * yes/no confirmation, and ShowDialogModal clones every dialog from ConfirmDialogTemplate.
 */
using UnityEngine;
using ElraVex;
using UnityEngine.UI;
using UIWidgets;

public class TA_WorldMapHeaderView : MonoBehaviour
{
	public Button NewBtn;
    public Button OpenBtn;
    public Button ExportBtn;
    public Button HelpBtn;
    public Button LanguageBtn;
    public Button ExitBtn;
    public Button CompetitionBtn;

    public KeyCode SaveKey = KeyCode.S;
    public KeyCode OpenKey = KeyCode.O;
    /// <summary>
    /// The open shortcut in Update reads this, so the modifier is RuntimeModifierKey, left Control
    /// by default.
    /// </summary>
    public KeyCode ModifierKey { get { return RuntimeModifierKey; } }
    public KeyCode RuntimeModifierKey = KeyCode.LeftControl;
    public KeyCode EditorModifierKey = KeyCode.LeftShift;

    public TA_HelpPopupDialog HelpDialog;
    public TA_SwitchLanguage LangDialog;

    /// <summary>
    /// Starts true, and SaveCurrentProject sets it true after saving. While it is false, New and
    /// Open ask to save before acting.
    /// </summary>
    bool bSaveProject = true;

    void Awake()
    {

    }

    void OnEnable ()
	{
        // Each listener is added only when its button is assigned, matching the removals in
        // OnDisable, so re-enabling adds no duplicate handlers.
        if (NewBtn != null)
        {
            NewBtn.onClick.AddListener(OnNewBtnClicked);
        }

        if (OpenBtn != null)
        {
            OpenBtn.onClick.AddListener(OnOpenBtnClicked);
        }

        if (ExportBtn != null)
        {
            ExportBtn.onClick.AddListener(OnExportBtnClicked);
        }

        if (HelpBtn != null)
        {
            HelpBtn.onClick.AddListener(OnHelpBtnClicked);
        }

        if (LanguageBtn != null)
        {
            LanguageBtn.onClick.AddListener(OnLanguageBtnClicked);
        }

        if (ExitBtn != null)
        {
            ExitBtn.onClick.AddListener(OnExitBtnClicked);
        }

        if (CompetitionBtn != null)
        {
            CompetitionBtn.onClick.AddListener(LoadGrowlibWeb);
        }

        // Unlike the null-checked wiring above, these lines dereference NewBtn, OpenBtn and
        // ExportBtn, so all three must be assigned. New is disabled when the project manager
        // reports a new project, and then the three file buttons are hidden.
        NewBtn.interactable = !TA_ProjectManager.Instance.IsNewProject();
		NewBtn.gameObject.SetActive(false);
		OpenBtn.gameObject.SetActive(false);
		ExportBtn.gameObject.SetActive(false);

    }

    void OnDisable ()
	{
        if (NewBtn != null)
        {
            NewBtn.onClick.RemoveListener(OnNewBtnClicked);
        }

        if (OpenBtn != null)
        {
            OpenBtn.onClick.RemoveListener(OnOpenBtnClicked);
        }

        if (ExportBtn != null)
        {
            ExportBtn.onClick.RemoveListener(OnExportBtnClicked);
        }

        if (HelpBtn != null)
        {
            HelpBtn.onClick.RemoveListener(OnHelpBtnClicked);
        }

        if (LanguageBtn != null)
        {
            LanguageBtn.onClick.RemoveListener(OnLanguageBtnClicked);
        }

        if (ExitBtn != null)
        {
            ExitBtn.onClick.RemoveListener(OnExitBtnClicked);
        }

        if (CompetitionBtn != null) 
        {
            CompetitionBtn.onClick.RemoveListener(LoadGrowlibWeb);
        }
    }


    public void OnNewBtnClicked()
    {
        // With unsaved work this shows Yes/No/Cancel with Cancel focused. Yes saves, No loads a
        // new project without saving, and Cancel closes. The early return leaves any further
        // action to the dialog callbacks.
        if (!bSaveProject)
        {
            ShowDialogModal(string.Empty
               , TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_SAVE_SCENE_CONTENT")
               , new DialogActions { { TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_YES"), SaveCurrentProject },
                                    { TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_NO"), DontSavOpenNewProject },
                                    { TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CANCEL"), Dialog.Close } }
               , TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CANCEL"));

               return;
        }
        else
        {
            // The completion callback disables New, matching the IsNewProject check in OnEnable.
            TA_ProjectManager.Instance.LoadNewProject(()=>{
                      NewBtn.interactable = false;
    
              });
        }

    }

    public void OnOpenBtnClicked()
    {
        if (!bSaveProject)
        {
            // Same prompt as New, except that No opens the project picker and Yes is the focused
            // button.
            ShowDialogModal(string.Empty
                , TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_SAVE_SCENE_CONTENT")
                , new DialogActions { { TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_YES"), SaveCurrentProject },
                                    { TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_NO"), DontSaveLoadProject },
                                    { TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CANCEL"), Dialog.Close } }
                , TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_YES"));
            return;
        }
        else
        {
            TA_WorldMapMenuUIManager.Instance.showOpenProjectView();
        }

    }

    /// <summary>
    /// Saves through the project manager and marks the project saved. Returning true closes the
    /// dialog. The pending New or Open action is not continued after the save.
    /// </summary>
    private bool SaveCurrentProject()
    {
        TA_ProjectManager.Instance.Save(false);
        bSaveProject = true;
        return true;
    }

    /// <summary>
    /// Loads a new project with no completion callback, so unlike the direct path in
    /// OnNewBtnClicked, NewBtn keeps its interactable state.
    /// </summary>
    private bool DontSavOpenNewProject()
    {
        TA_ProjectManager.Instance.LoadNewProject(null);
        return true;
    }


    private bool DontSaveLoadProject()
    {
        TA_WorldMapMenuUIManager.Instance.showOpenProjectView();
        return true;
    }

    public void OnExportBtnClicked()
    {
        TA_ProjectManager.Instance.SaveAs();
    }

    public void OnHelpBtnClicked()
    {
        if (HelpDialog != null)
        {
            HelpDialog.gameObject.SetActive(true);
        }
    }

    public void OnLanguageBtnClicked()
    {
        if (LangDialog != null)
        {
            LangDialog.gameObject.SetActive(true);
            LangDialog.CheckLanguageBtn();
        }
    }


    /// <summary>
    /// Unity calls this on application quit. It shows a Yes/No confirmation with No focused, and
    /// Yes calls Application.Quit.
    /// </summary>
    public void OnApplicationQuit()
    {
        ShowDialogModal(string.Empty
                , TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_QUIT_CONFIRM")
                , new DialogActions { { TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_YES"), () => {     
                                                                                                                                    Application.Quit();                     
                                                                                                                                    return true;                                                   
                                                                                                } },
                                    { TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_NO"), Dialog.Close } }
                , TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_NO"));



    }

    public void OnExitBtnClicked()
    {

        ShowDialogModal(string.Empty
        , TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_EXIT_APP_TITLE")
        , new DialogActions { { TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_YES"), ExitApp  },
                                    { TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_NO"), Dialog.Close } }
        , TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_NO"));
    }

    /// <summary>
    /// Killing the current process ends the program at once, before Application.Quit and the log
    /// line below run.
    /// </summary>
    bool ExitApp() {

        System.Diagnostics.Process.GetCurrentProcess().Kill();

        Application.Quit();
        Debug.Log("Exit App.");
        return true;
    }

    [SerializeField]
    Dialog ConfirmDialogTemplate;

    /// <summary>
    /// Clones the template on every call and shows it with modal set and a white backdrop at alpha
    /// 60/255. foucsBtn names the button that gets focus.
    /// </summary>
    public void ShowDialogModal(string title, string msg, DialogActions btns, string foucsBtn)
    {
        ConfirmDialogTemplate.Template().Show(title, msg, btns, foucsBtn, null, null, true, null, new Color(1f, 1f, 1f, 60f / 255f), null);
    }

    public void Update()
    {
        // Modifier+O opens a project and returns, which skips the save check for that frame.
        // Control (either side) plus Shift (either side) plus SaveKey runs the export, which is
        // Ctrl+Shift+S with the defaults.
        if (TA_InputController.GetKeyDown(OpenKey) && TA_InputController.GetKey(ModifierKey))
        {
            OnOpenBtnClicked();
            return;
        }

        if (TA_InputController.GetKey(KeyCode.LeftControl) || TA_InputController.GetKey (KeyCode.RightControl))
        {
            if (TA_InputController.GetKey(KeyCode.LeftShift) || TA_InputController.GetKey(KeyCode.RightShift))
            {
                if (TA_InputController.GetKeyDown(SaveKey))
                {
                    OnExportBtnClicked();
                }
            }
        }
    }

    /// <summary>
    /// Opens the fixed competition page with the system's URL handler.
    /// </summary>
    private void  LoadGrowlibWeb()
    {
        Application.OpenURL("http://competition.example/");
    }
}
