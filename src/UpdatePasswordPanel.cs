/*
 * Lets a logged-in user change password. OnConfirmBtnClicked checks the three fields, then sends
 * the old and new password with the current user id to BusinessAPI.updatePassword, and
 * ReceiveUpdatePasswordData reports the result. Each field has an eye button that shows or hides
 * its text and swaps the button sprite. Show clears all three fields on every call, whether
 * opening or closing.
 */
using UnityEngine;
using UnityEngine.UI;
using ElraVex;
using UIWidgets;
using System.Text.RegularExpressions;
public class UpdatePasswordPanel : MonoBehaviour
{
	public InputField orignalPasswordInputF;
	public Button oriEyeBtn;
	public InputField currentPasswordInputF;
	public Button curEyeBtn;
	public InputField confirmPasswordInputF;
	public Button confirmEyeBtn;

	public Sprite eyeLightSprite;
	public Sprite eyeDarkSprite;

    public Button confirmBtn;


    //filter notify
    [SerializeField]
    Notify hideNotify;
    Notify notifyTemp;

	float hideDelay = 3f;
    CheckLoginJsonClass m_curData;
    // Use this for initialization
    void Start()
    {

        notifyTemp = hideNotify.Template();

        confirmBtn.onClick.AddListener(OnConfirmBtnClicked);

		// Each lambda binds one button to its own field; OnDestroy clears them with
		// RemoveAllListeners because the lambdas are not stored.
		oriEyeBtn.onClick.AddListener(()=>OnEyeBtnClicked(oriEyeBtn,orignalPasswordInputF));
		curEyeBtn.onClick.AddListener(()=>OnEyeBtnClicked(curEyeBtn,currentPasswordInputF));
		confirmEyeBtn.onClick.AddListener(()=>OnEyeBtnClicked(confirmEyeBtn,confirmPasswordInputF));
    }

	#region 操作相关
	bool oriIsPassType = true;
	bool curIsPassType = true;
	bool conIsPassType = true;
	void OnConfirmBtnClicked()
	{
		// The login data is read at click time, and its data.id is used in the request.
		m_curData = TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.CurLoginData;
		if (orignalPasswordInputF.text.Trim ().Length == 0 ||
			currentPasswordInputF.text.Trim ().Length == 0 ||
			confirmPasswordInputF.text.Trim ().Length == 0) {
			notifyTemp.Show (TA_LocalizationManager.Instance.GetString ("KEY_PLEASE_CHECK_INPUT"), hideDelay);
			return;
		}
        if (currentPasswordInputF.text.Trim() != confirmPasswordInputF.text.Trim())
        {
            notifyTemp.Show(TA_LocalizationManager.Instance.GetString("KEY_PLEASE_CHECK_INPUT_SAME"), hideDelay);
            return;
        }

        // After trimming, the new password needs at least 8 characters plus at least one digit and
        // one letter, so "abcd1234" passes while "abcdefgh" and "abc123" fail.
        if (currentPasswordInputF.text.Trim().Length < 8)
        {
            notifyTemp.Show(TA_LocalizationManager.Instance.GetString("KEY_PLEASE_CHECK_INPUT_ERROR"), hideDelay);
            return;
        }
        if (Regex.IsMatch(currentPasswordInputF.text.Trim(), @"(?=.*[0-9])(?=.*[a-zA-Z])"))
            BusinessAPI.updatePassword(orignalPasswordInputF.text.Trim(), currentPasswordInputF.text.Trim(), m_curData.data.id.ToString(), ReceiveUpdatePasswordData);
        else
        {
            notifyTemp.Show(TA_LocalizationManager.Instance.GetString("KEY_PLEASE_CHECK_INPUT_ERROR"), hideDelay);
            return;
        }
	}
	void ReceiveUpdatePasswordData (CheckLoginJsonClass res)
	{
		if (res == null) {
			notifyTemp.Show (TA_LocalizationManager.Instance.GetString ("KEY_PLEASE_CHECK_YOUR_NET"), hideDelay);
			return;
		}

		if (!string.IsNullOrEmpty(AuthenticationService.Instance.ParseMsgTo(res.s)))
		{
			res.msg = AuthenticationService.Instance.ParseMsgTo(res.s);
		}
		
		// 801 triggers a forced re-login; the notice below is still shown.
		if (res.s == 801) {
			TA_MonoBehaviourSingleton<ClientLoginManager>.Instance.TimeOutNeedLogin();
		}
		// Only a 200 reply closes the panel, which also clears the fields through Show.
		if (res.s == 200) {
			Show (false);
		}
		notifyTemp.Show (TA_LocalizationManager.Instance.GetString("KEY_UPPASSWORD_MESSAGE") + res.msg, hideDelay);
	}
	#endregion

	public void Show (bool state)
    {
        gameObject.SetActive(state);
		RefreshInputField ();
	}

	private void RefreshInputField ()
	{
		orignalPasswordInputF.text = string.Empty;
		currentPasswordInputF.text = string.Empty;
		confirmPasswordInputF.text = string.Empty;
	}

	/// <summary>
	/// Flips only between Password and Standard, leaving a field of any other input type unchanged;
	/// Select puts focus back on the field after the switch.
	/// </summary>
	private void OnEyeBtnClicked (Button eyeBtn,InputField listenInputF)
	{
		if (listenInputF.inputType == InputField.InputType.Password)
		{
			eyeBtn.GetComponent<Image> ().sprite = eyeLightSprite;
			listenInputF.inputType= InputField.InputType.Standard;
			listenInputF.Select ();
		} else if (listenInputF.inputType == InputField.InputType.Standard)
		{
			eyeBtn.GetComponent<Image> ().sprite = eyeDarkSprite;
			listenInputF.inputType = InputField.InputType.Password;
			listenInputF.Select ();
		}
	}

    void OnDestroy()
    {
        confirmBtn.onClick.RemoveListener(OnConfirmBtnClicked);
		oriEyeBtn.onClick.RemoveAllListeners ();
		curEyeBtn.onClick.RemoveAllListeners ();
		confirmEyeBtn.onClick.RemoveAllListeners ();
    }
}
