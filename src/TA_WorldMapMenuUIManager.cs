/*
 * Runs the world-map menu screen and registers a static Instance. Awake registers the first
 * instance and disables input. Start re-enables input, locks every child level button, loads the
 * project and shows the event log. The open-project window is built lazily from a prefab.
 * HideRecentProjectWnd toggles that window against the event log, unlocks the level buttons and
 * plays the cloud animation. The class also shows the update dialog and fetches a localized banner
 * whose first entry becomes a clickable image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ElraVex;
using UIWidgets;

public class TA_WorldMapMenuUIManager : MonoBehaviour {

	public EventSystem curEventSystem;
	public Animator cloudAnimator;

    static TA_WorldMapMenuUIManager m_instance;
    public GameObject RecWndPrefab;
    public Transform Container;
    public TA_EventLogListView EventLogView;
    [SerializeField]
   Dialog ConfirmDialogTemplate;
    [SerializeField]
    Dialog updateDialogTemplate;
    private Dialog upDialog;
	
	//给轮循广播控制API调用的
	[SerializeField]
	public Notify notifyAudoHide;


    public static TA_WorldMapMenuUIManager Instance { get { return m_instance; } }

    TA_OpenProjectWindow m_rectWnd;

    //轮循广播
    Notify loadingNotity;

    void Awake()
    {
        // Only the first instance is registered. Later copies still run, but Instance keeps
        // pointing at the first.
        if (m_instance == null)
        {
            m_instance = this;
        }

        curEventSystem.enabled = false;
    }

	void Start ()
	{
        startUIProcess();
    }

    void startUIProcess()
    {
        curEventSystem.enabled = true;

        TA_LoadLevel[] loadLevel = gameObject.transform.GetComponentsInChildren<TA_LoadLevel>();

        for (int i = 0; i < loadLevel.Length; i++)
        {
            // Every TA_LoadLevel child must carry a Button. These stay locked until
            // HideRecentProjectWnd runs.
            loadLevel[i].GetComponent<Button>().interactable = false;
        }

		TA_ProjectManager.Instance.PersonalLoadProject();

        // The flag is set true just before the check, so the branch that builds the window is
        // skipped and the event log is shown instead.
        TA_EditorApplication.DidCreatedRecentProjectWindow = true;

        if (!TA_EditorApplication.DidCreatedRecentProjectWindow && RecWndPrefab)
        {
            GameObject goWnd = Instantiate(RecWndPrefab);
            goWnd.transform.SetParent(Container, false);
            m_rectWnd = goWnd.GetComponent<TA_OpenProjectWindow>();
            m_rectWnd.showCancelBtn(false);
            TA_EditorApplication.DidCreatedRecentProjectWindow = true;
        }
        else if (this.EventLogView != null)
        {
            EventLogView.gameObject.SetActive(true);
        }
    }

    public void showOpenProjectView()
    {
        // The window is created once and reused afterwards. This path shows its cancel button.
        if(m_rectWnd == null && RecWndPrefab) {
            GameObject goWnd = Instantiate(RecWndPrefab);
            goWnd.transform.SetParent(Container, false);
            m_rectWnd = goWnd.GetComponent<TA_OpenProjectWindow>();
        }
        m_rectWnd.gameObject.SetActive(true);
        m_rectWnd.showCancelBtn(true);
    }

    /// <summary>
    /// hide=true hides the project window and shows the event log, and false does the reverse. The
    /// level buttons are unlocked in both cases.
    /// </summary>
    public void HideRecentProjectWnd(bool hide = true)
    {
        if (m_rectWnd != null)
        {
            m_rectWnd.gameObject.SetActive(!hide);
        }
        if(this.EventLogView != null)
        {
            EventLogView.gameObject.SetActive(hide);
        }
        foreach (TA_LoadLevel level in GetComponentsInChildren<TA_LoadLevel>())
        {
            level.GetComponent<Button>().interactable = true;
        }

        //控制云朵动画
        cloudAnimator.Play ("yun_bing");
    }

    public void ShowUpdateDialogTemplate (string title, string msg, DialogActions btns, string foucsBtn)
	{
        // Only one update dialog is kept: any open one is hidden before a fresh clone is shown.
        if (upDialog != null) {
			upDialog.Hide ();
			upDialog = null;
		}
        upDialog = updateDialogTemplate.Template();
		upDialog.Show (title, msg, btns, foucsBtn, null, null, true, null, new Color (1f, 1f, 1f, 60f / 255f), null);
    }

	public void ShowBannerNewsState()
    {
		//看当前语言环境设置中英文版的公告
		string curLanguage = TA_LocalizationManager.Instance.curLang == TA_LocalizationManager.Chinese ? "cn" : "en";
		// The request uses the platform name with "_game" appended, the app version, and "cn" or
		// "en"; the reply arrives in OnReceiveBannersData.
		string platformStr = BusinessAPI.MY_PLATFORM;
		platformStr  += "_game";//为了区分后台游戏网合作的安卓，苹果平台

		//提交服务器，传递新闻公告源名称，访问的版本，中\英
		BusinessAPI.GetBannersDatas (platformStr, Application.version, curLanguage, null, this.OnReceiveBannersData);

    }



	//============================控制轮循广播消息=========================================
	/// <summary>
	/// 收到轮播公告
	/// </summary>
	/// <param name="data">Data.</param>
	public void OnReceiveBannersData(BannersBaseClass data)
	{
		if(data == null)
		{
			// A null reply is treated as a network failure and shows a localized notice with a
			// duration argument of 2.
			notifyAudoHide.Template().Show(TA_LocalizationManager.Instance.GetString("KEY_PLEASE_CHECK_YOUR_NET"), 2);
			return;
		}
		// Status 200 with at least one banner shows only the first banner. Its button is clickable
		// only when the banner has a URL, and the loading object is hidden when the image callback
		// fires. Any other status shows the service's message if it maps to non-empty text.
		if (data.s == 200) {
			if (data.data.banners.Length > 0) {
				bannerNewsPanel.SetActive(true);
				BannerElementDataClass element = data.data.banners[0];
				bannerBtn.interactable = !string.IsNullOrEmpty(element.url);
                TA_MonoBehaviourSingleton<ClientLoginManager>.Instance.SetHeadIcon(element.image, bannerBtn.GetComponent<RawImage>(), () =>
                {
                    loadingGo.SetActive (false);
                });
				// Each successful reply adds another click listener, and OnDestroy clears all of
				// them.
				bannerBtn.onClick.AddListener(() =>
				{
					Application.OpenURL(element.url);
				});
			}
		} else {
			if (!string.IsNullOrEmpty (AuthenticationService.Instance.ParseMsgTo(data.s)))
					notifyAudoHide.Template ().Show (AuthenticationService.Instance.ParseMsgTo(data.s), 2);
		}
	}


    public GameObject bannerNewsPanel;
    public Button bannerBtn;
    public GameObject loadingGo;
    private void OnDestroy()
    {
        bannerBtn.onClick.RemoveAllListeners();
    }
}
