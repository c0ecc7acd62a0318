/*
 * Handles the client login form. Start wires the confirm and close buttons and binds the
 * remember-password toggle to PlayerPrefs. OnConfirmButtonClick checks input and calls
 * BusinessAPI.checkLogin, and ReceiveLogData reports the result. On status 200, ReceiveLogData
 * hands the reply to ClientLoginManager and saves the account. Show refills the form from
 * PlayerPrefs each time the panel opens. When ClientLoginManager.firstSceneLogin is set, the close
 * button is hidden and a successful login moves on to the world map.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ElraVex;
using UnityEngine.Events;
using UnityEngine.Assertions;
using UIWidgets;
//客户端登录节点
public class LoginPanel : MonoBehaviour
{

    public Button closeBtn;
    public InputField usernameInputF;
    public InputField passwordInputF;
    public Button confirmLoginBtn;

    //filter notify
    [SerializeField]
    Notify hideNotify;
    Notify notifyTemp;
	float hideDelay = 3f;

	public Toggle rememberPassword;

	private const string REMEMBER_INT = "IsRememberPassword";
	private const string REMEMBER_USER_ACCOUNT = "UserAccount";
	/// <summary>
	/// These three PlayerPrefs keys are shared by Start, ReceiveLogData and Show; only the password
	/// key is public.
	/// </summary>
	public const string REMEMBER_USER_PASSWORD = "UerPassword";
    // Use this for initialization
    void Start()
    {

        notifyTemp = hideNotify.Template();

        confirmLoginBtn.onClick.AddListener(OnConfirmButtonClick);
        if (TA_MonoBehaviourSingleton<ClientLoginManager>.Instance.firstSceneLogin)
        {
            closeBtn.gameObject.SetActive(false);
        }
        else
        {
            closeBtn.onClick.AddListener(()=>Show(false));
        }


		// GetInt returns 0 for an unset key, so the toggle starts off on first run.
		rememberPassword.isOn = PlayerPrefs.GetInt (REMEMBER_INT) == 0 ? false : true;
		rememberPassword.onValueChanged.AddListener ((bool res) => {
			PlayerPrefs.SetInt(REMEMBER_INT,res?1:0);
			// Turning the toggle off erases any saved password at once, not only at the next
			// login.
			if (!res) {
				PlayerPrefs.DeleteKey (REMEMBER_USER_PASSWORD);
			}
		});
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region Response User Behavior
    void OnConfirmButtonClick()
    {
		if (usernameInputF.text.Trim().Length == 0 ||
		    passwordInputF.text.Trim().Length == 0)
        {

            notifyTemp.Show(TA_LocalizationManager.Instance.GetString("KEY_PLEASE_CHECK_INPUT"), hideDelay);
            return;
        }
		Debug.Log(usernameInputF.text);
        // The trimmed text is only used for the empty check; the raw field values are sent.
        BusinessAPI.checkLogin(usernameInputF.text, passwordInputF.text, LogPlatform.windows.ToString(), ReceiveLogData);

    }
    //网上请求数据
    void ReceiveLogData(CheckLoginJsonClass res)
    {

        if (res == null)
        {
            notifyTemp.Show(TA_LocalizationManager.Instance.GetString("KEY_PLEASE_CHECK_YOUR_NET"), hideDelay);
            return;
        }

        if (!string.IsNullOrEmpty(AuthenticationService.Instance.ParseMsgTo(res.s)))
        {
            res.msg = AuthenticationService.Instance.ParseMsgTo(res.s);
        }
		
        // The result notice is shown for every non-null reply, success or not, with the parsed
        // message appended.
        notifyTemp.Show(TA_LocalizationManager.Instance.GetString("KEY_LOGIN_MESSAGE") + res.msg, hideDelay);
        if (res.s == 200)
        {
            Show(false);
            TA_MonoBehaviourSingleton<ClientLoginManager>.Instance.LoginData(res);
			// The account is saved on each successful login; the password is saved only when the
			// toggle is on and deleted otherwise.
			PlayerPrefs.SetString (REMEMBER_USER_ACCOUNT, usernameInputF.text.Trim ());
			if (rememberPassword.isOn) {
				PlayerPrefs.SetString (REMEMBER_USER_PASSWORD, passwordInputF.text);
			} else {
				PlayerPrefs.DeleteKey (REMEMBER_USER_PASSWORD);
			}
			if (TA_MonoBehaviourSingleton<ClientLoginManager>.Instance.firstSceneLogin) {
				TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.GotoWorldMap();
			}
        }
    }
    #endregion

    public void Show(bool state)
    {
        gameObject.SetActive(state);
		if (state) {
			if(!string.IsNullOrEmpty(PlayerPrefs.GetString(REMEMBER_USER_ACCOUNT)))
			{
				usernameInputF.text = PlayerPrefs.GetString(REMEMBER_USER_ACCOUNT);
			}
			// The password is cleared on every open and then refilled only when remember is 1 and
			// a password is stored.
			if(!string.IsNullOrEmpty(passwordInputF.text))
			{
				passwordInputF.text = string.Empty;
			}
			if (PlayerPrefs.GetInt (REMEMBER_INT) == 1 && !string.IsNullOrEmpty (PlayerPrefs.GetString (REMEMBER_USER_PASSWORD))) {                                                  
				passwordInputF.text = PlayerPrefs.GetString (REMEMBER_USER_PASSWORD);
			}
		}
    }

    void OnDestroy()
    {
        closeBtn.onClick.RemoveListener(()=>Show(false));
        confirmLoginBtn.onClick.RemoveListener(OnConfirmButtonClick);
    }

    public void OnInputfieldUpSelectedListener(InputField curInputF)
    {
        // Meant to be called while a field is selected: on the frame Tab is pressed, it moves
        // focus to the selectable below that field.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            Selectable preSelectable = curInputF.GetComponent<Selectable>();
            Selectable next = preSelectable.FindSelectableOnDown();
            StartCoroutine(NavToNext(next));
        }
    }
    IEnumerator NavToNext(Selectable nextInputF)
    {
        yield return new WaitForEndOfFrame();
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(nextInputF.gameObject);

    }
}
