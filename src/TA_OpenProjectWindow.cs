/*
 * Start window offering new project, open project and cancel. The button listeners are added in
 * OnEnable and removed in OnDisable, so hiding and reshowing the window does not stack duplicate
 * handlers. Cancel just hides this window. showCancelBtn lets a caller hide the cancel choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class TA_OpenProjectWindow : MonoBehaviour
{
    public Button NewBtn;
    public Button OpenBtn;
    public Button CancelBtn;
    public Text versionText;

    void Awake()
    {
        
    }

    private void Start()
    {
        // Shows the application version from the player settings after a fixed product label.
        versionText.text = "GROWCRAFT V" +  Application.version ;
    }

    void OnEnable()
    {
        NewBtn.onClick.AddListener(OnNewBtnClicked);
        OpenBtn.onClick.AddListener(OnOpenBtnClicked);
        CancelBtn.onClick.AddListener(OnCancelBtnClicked);
    }

    void OnDisable()
    {
        NewBtn.onClick.RemoveListener(OnNewBtnClicked);
        OpenBtn.onClick.RemoveListener(OnOpenBtnClicked);
        CancelBtn.onClick.RemoveListener(OnCancelBtnClicked);
    }

    public void showCancelBtn(bool flag)
    {
        CancelBtn.gameObject.SetActive(flag);
    }
    public void OnNewBtnClicked()
    {
        TA_ProjectManager.Instance.LoadNewProject(null);
    }

    public void OnOpenBtnClicked()
    {
        // Only asks the project manager to open its load panel; this window stays as it is.
        TA_ProjectManager.Instance.OpenLoadPanel();
    }

    public void OnCancelBtnClicked()
    {
        ShowOpenProjectWindow(false);
    }

    public void ShowOpenProjectWindow(bool show)
    {
        this.gameObject.SetActive(show);
    }

}
