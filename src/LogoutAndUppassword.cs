/*
 * Provides the logged-in user's menu. It has a logout button, an update-password button that swaps
 * this panel for the password panel, and an optional user-info button that fetches profile data
 * into UINode_UserInfo. Logout reads the session from TA_ProjectManager.CurLoginData and calls
 * BusinessAPI.logout with its user id. In replies, null means a network problem, ParseMsgTo text
 * overrides the server message, 200 is success, and 801 asks ClientLoginManager to require a new
 * login.
 */
using UnityEngine;
using UnityEngine.UI;
using ElraVex;
using UIWidgets;

public class LogoutAndUppassword : MonoBehaviour
{
	public Button userInfoBtn;
	public UINode_UserInfo userInfoPanel;
    public Button logoutBtn;
    CheckLoginJsonClass m_LoginData;


    //filter notify
    [SerializeField]
    Notify hideNotify;
    Notify hideTemp;

    public Button updatePasswordBtn;
    public GameObject updatePasswordPanel;
    float hideTime = 3f;
    // Use this for initialization
    void Start()
    {

        hideTemp = hideNotify.Template();
        logoutBtn.onClick.AddListener(OnLogoutBtnClicked);
        updatePasswordBtn.onClick.AddListener(OnUpdatePasswordBtnClicked);
		// userInfoBtn is optional; the same null check guards its removal in OnDestroy.
		if (userInfoBtn != null) {
			userInfoBtn.onClick.AddListener (OnUserInfoButtonClicked);
		}
    }

    #region 操作相关
    void OnLogoutBtnClicked()
    {
        // Does nothing when already logged out, and sends no request if there is no stored login
        // data.
        if (TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.curLogState == LogState.Logout)
        {
            return;
        }
        m_LoginData = TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.CurLoginData;
        if (m_LoginData != null)
        {
            BusinessAPI.logout(m_LoginData.data.id.ToString(), ReceiveLogoutData);
        }
    }
    void ReceiveLogoutData(LogoutJsonClass res)
    {
        if (res == null)
        {
            hideTemp.Show(TA_LocalizationManager.Instance.GetString("KEY_PLEASE_CHECK_YOUR_NET"), hideTime);
            return;
        }
        if (!string.IsNullOrEmpty(AuthenticationService.Instance.ParseMsgTo(res.s)))
        {
            res.msg = AuthenticationService.Instance.ParseMsgTo(res.s);
        }
        // The status here is an int, while the user-info reply compares the strings "801" and
        // "200".
        if (res.s == 801)
        {
            TA_MonoBehaviourSingleton<ClientLoginManager>.Instance.TimeOutNeedLogin();
        }
        if (res.s == 200)
        {
            Show(false);
            TA_MonoBehaviourSingleton<ClientLoginManager>.Instance.LogoutData();

            // After a successful logout, TA_ProjectManager.needLogin decides whether to fade back
            // to the Boot scene or stay in the current one.
            if(TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.needLogin)
            {
                FadeTransition.instance.transitionScene("Boot", 0.5f, 0.5f);
            }
        }
        // The logout notice is shown for every non-null reply, including failures and 801.
        hideTemp.Show(TA_LocalizationManager.Instance.GetString("KEY_LOGOUT_MESSAGE") + res.msg, hideTime);
    }
	
	void OnUserInfoButtonClicked ()
	{
		BusinessAPI.get_PersonalInfo (OnReceiveUserInfoData);
	}
	void OnReceiveUserInfoData (m_Info_Personal data)
	{
		if (data == null) {
			hideTemp.Show (TA_LocalizationManager.Instance.GetString ("KEY_PLEASE_CHECK_YOUR_NET"), hideTime);
			return;
		}
		if (data.s == "801") {
			TA_MonoBehaviourSingleton<ClientLoginManager>.Instance.TimeOutNeedLogin ();
		} else if (data.s == "200") {
			if (userInfoPanel != null) {
				// A 200 reply with no data object leaves the info panel closed and shows nothing.
				infoPerson_list _dataList =data.data;
				if(_dataList == null)
				{
					return;
				}
				string strId =_dataList.id;
				string struserName =_dataList.username;
				string strpassword =_dataList.password;
				string strarea_code =_dataList.area_code;
				string strmobile =_dataList.mobile;
				string strname =_dataList.name;
				string strsex =_dataList.sex;
				string strcountry =_dataList.country;
				string strprovince =_dataList.province;
				string strcity =_dataList.city;            
				string struserGroup =_dataList.group;
				string strbirthday =_dataList.birthday;
				string strAvatarUrl =_dataList.avater;
				string strSchool = _dataList.school_cn;
				string strNickname = _dataList.nickname;

				userInfoPanel.gameObject.SetActive (true);
				userInfoPanel.SetUserInfo (strId, struserName, strpassword, strarea_code, strmobile, strname,strNickname, strsex, strcountry, strprovince, strcity, struserGroup, strbirthday,strAvatarUrl,strSchool);
			}
		}
		
	}
    void OnUpdatePasswordBtnClicked()
    {
        // Hides this panel first, so only the password panel is visible.
        Show(false);
        updatePasswordPanel.SetActive(true);

    }
    #endregion

    public void Show(bool state)
    {
        gameObject.SetActive(state);
    }

    void OnDestroy()
    {
        logoutBtn.onClick.RemoveListener(OnLogoutBtnClicked);
        updatePasswordBtn.onClick.RemoveListener(OnUpdatePasswordBtnClicked);
		if (userInfoBtn != null) {
			userInfoBtn.onClick.RemoveListener (OnUserInfoButtonClicked);
		}
    }
}
