/*
 * Keeps a login button in step with the login state held on TA_ProjectManager.Instance. The
 * button's sprite shows whether the user is logged in, and a click opens either the logout and
 * change-password panel or the login panel. LoginData and LogoutData first write the shared state
 * and then call RefreshLogSprite, so the icon always reads the new value. SetHeadIcon downloads an
 * avatar texture in a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ElraVex;

public class ClientLoginManager : TA_MonoBehaviourSingleton<ClientLoginManager>
{
    public Button LogBtn;
    public Button SignUpBtn;

    public Sprite lightLogSprite;

    public Sprite darkLogSprite;
    
    //是否是异次元场景
    public bool firstSceneLogin=false;

    public GameObject loginPanel;

    public GameObject logoutAndUppassword;

    LogState m_LogState;
    public override bool CustomDontDestroyOnLoad
    {
        get
        {
            return false;
        }
    }
    
    void Start()
    {
        // Sets the sprite before any click, so it matches the state at scene start; buttons that
        // are not assigned are skipped.
        RefreshLogSprite();
        if(LogBtn != null)
            LogBtn.onClick.AddListener(OnLogBtnClicked);
        if(SignUpBtn != null)
            {
                SignUpBtn.onClick.AddListener(OnSignUpBtnClicked);
            }

    }
    void OnSignUpBtnClicked()
    {
            // Opens the sign-up page outside the app through Application.OpenURL.
            Application.OpenURL("http://portal.example/portal/game/register");

    }
    void OnLogBtnClicked()
    {
            // Reads the state again at click time, because LoginData or LogoutData may have
            // changed it since the last refresh.
            m_LogState = TA_ProjectManager.Instance.curLogState;
            switch (m_LogState)
            {
                case LogState.Login:
                    
                    logoutAndUppassword.SetActive(true);
                    //退出账号，修改密码
                    break;
                case LogState.Logout:
                    //显示登录界面
                    loginPanel.GetComponent<LoginPanel>().Show(true);
                    break;
                default:
                    break;
            }
    }
    /// <summary>
    /// Uses the light sprite for Login and the dark one for Logout; any other state leaves the
    /// sprite as it was. LogBtn must have an Image.
    /// </summary>
    public void RefreshLogSprite()
    {
        m_LogState = TA_ProjectManager.Instance.curLogState;
        if (LogBtn != null)
        {
            switch (m_LogState)
            {
                case LogState.Login:
                    //登录状态的Sprite
                    LogBtn.GetComponent<Image>().sprite = lightLogSprite;
                    break;
                case LogState.Logout:
                    LogBtn.GetComponent<Image>().sprite = darkLogSprite;
                    //Icon为灰色
                    break;
                default:
                    break;
            }
        }
    }
    void OnDestroy()
    {
        if(LogBtn != null)
            LogBtn.onClick.RemoveListener(OnLogBtnClicked);
       
    }
    //退出账号
    public void TimeOutNeedLogin()
    {
        LogoutData();
        RefreshLogSprite();
        // Hides the account panel and its nested password panel, so only the login panel stays
        // open.
        loginPanel.SetActive(true);
        logoutAndUppassword.SetActive(false);
        logoutAndUppassword.GetComponent<LogoutAndUppassword>().updatePasswordPanel.SetActive(false);
    }
    //登录成功启用
    public void LoginData(CheckLoginJsonClass c_Data)
    {
        TA_ProjectManager.Instance.curLogState = LogState.Login;
        TA_ProjectManager.Instance.CurLoginData = c_Data;
        RefreshLogSprite();
    }
    //退出登录
    public void LogoutData()
    {
        // Clears the state, login data, cookie container and cookies, and overwrites the saved
        // remember-user value with an empty string.
        TA_ProjectManager.Instance.curLogState = LogState.Logout;
        TA_ProjectManager.Instance.CurLoginData = null;
        TA_ProjectManager.Instance.curCookieContainer = null;
        TA_ProjectManager.Instance.cookies.Clear();
        PlayerPrefs.SetString(LoginPanel.REMEMBER_USER_PASSWORD, string.Empty);
        RefreshLogSprite();
       
    }

    IEnumerator LoadIcon(string strUrl, RawImage imaTarget, System.Action call = null)
    {
        if (string.IsNullOrEmpty(strUrl))
        {
            Debug.Log("No Icon Url" + strUrl);
            yield break;
        }

        // On a download error the texture is left as it was and the callback is not called; a null
        // or empty URL stops before any request is made.
        WWW pWWW = new WWW(strUrl);
        yield return pWWW;

        if (pWWW.error == null)
        {
            imaTarget.texture = pWWW.texture;
            if (call != null)
            {
                call();
            }
        }

    }
    public void SetHeadIcon(string strUrl, RawImage imaTarget, System.Action call = null)
    {
        Debug.Log(strUrl);
        // The coroutine runs on this component, so it stops if this object is destroyed or
        // deactivated.
        StartCoroutine(LoadIcon(strUrl, imaTarget, call));
    }
}
