/*
 * Runs a phone-based password reset. The user first asks for an SMS code, which starts a 60-second
 * cooldown on the request button, then submits phone, code and a matching new password through
 * BusinessAPI.FindPassword. Button listeners are added in OnEnable and removed in OnDisable, so
 * they are attached only while the panel is active. In each server reply, a non-empty ParseMsgTo
 * text replaces the server message, and status 200 means success. RefreshPanelData resets every
 * field for a new attempt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ElraVex;
using System.Text.RegularExpressions;
using UIWidgets;

public class ForgetPasswordPanel : MonoBehaviour
{
	public InputField phoneAreaCode;
	public InputField phoneNumberInputF;
	public Text phoneNotify;
	public InputField verificationInputF;
	public Text verificationNotify;
	public Text verificationLeftSecondText;
	public Button getVerificationBtn;
	public InputField newPasswordInputF;
	public InputField confirmPasswordInputF;
	public Text confirmPINotify;
	public Button okBtn;
	public Button cancelBtn;
	public Notify notify;
	private void OnEnable ()
	{
		getVerificationBtn.onClick.AddListener (OnGetVerificationClicked);
		okBtn.onClick.AddListener (OnConfirmBtnClick);
	}
	#region Response User Behavior
	private void OnGetVerificationClicked ()
	{
		if (phoneNumberInputF.text.Trim ().Length == 0 || phoneAreaCode.text.Trim ().Length == 0) {
			phoneNotify.text = TA_LocalizationManager.Instance.GetString ("KEY_INPUT_PHONET_NUMBER");
			return;
		}
		BusinessAPI.PhoneSendMsg (phoneAreaCode.text.Trim (), phoneNumberInputF.text.Trim (), OnReceiveVerificationData);
	}
	private void OnReceiveVerificationData (PhoneSendMsgClass data)
	{
		// A null reply is treated as a network failure.
		if (data == null) {
			phoneNotify.text = TA_LocalizationManager.Instance.GetString ("KEY_PLEASE_CHECK_YOUR_NET");
			return;
		}
		if (!string.IsNullOrEmpty (AuthenticationService.Instance.ParseMsgTo (data.s))) {
			data.msg = AuthenticationService.Instance.ParseMsgTo (data.s);
		}
		// The cooldown starts only on status 200, so a rejected request leaves the button usable
		// for an immediate retry.
		if (data.s == 200) {
			StartCoroutine (VerificationSecond ());
		}
		phoneNotify.text = data.msg;
	}
	/// <summary>
	/// Counts down from 60 with the button disabled, updating the label "(60S)", "(59S)" and so on
	/// each second. At 0 it clears the label and re-enables the button, and the loop ends because 0
	/// fails the leftSecond &gt;= 1 test.
	/// </summary>
	IEnumerator VerificationSecond ()
	{
		string containStr = "({0}S)";
		int leftSecond = 60;
		getVerificationBtn.interactable = false;
		verificationLeftSecondText.text = string.Format (containStr, leftSecond);
		while (leftSecond >= 1) {
			yield return new WaitForSeconds (1f);
			leftSecond--;
			verificationLeftSecondText.text = string.Format (containStr, leftSecond);
			if (leftSecond == 0) {
				verificationLeftSecondText.text = string.Empty;
				getVerificationBtn.interactable = true;
				yield return null;
			}
		}
	}
	private void OnConfirmBtnClick ()
	{
		if (phoneNumberInputF.text.Trim ().Length == 0) {
			phoneNotify.text = TA_LocalizationManager.Instance.GetString ("KEY_INPUT_PHONET_NUMBER");
			return;
		}
		// Unlike the other fields, the code is checked untrimmed here, so whitespace-only input
		// passes this check but is trimmed to empty when sent.
		if (verificationInputF.text.Length == 0) {
			verificationNotify.text = TA_LocalizationManager.Instance.GetString ("KEY_VERIFICATION_ERROR");
			return;
		}
		if (newPasswordInputF.text.Trim ().Length == 0 || confirmPasswordInputF.text.Trim ().Length == 0) {
			confirmPINotify.text = TA_LocalizationManager.Instance.GetString ("KEY_PLEASE_CHECK_INPUT");
			return;
		}
		if (newPasswordInputF.text.Trim () != confirmPasswordInputF.text.Trim ()) {
			confirmPINotify.text = TA_LocalizationManager.Instance.GetString ("KEY_PLEASE_CHECK_INPUT_SAME");
			return;
		}
		// The pattern has lookaheads only: the password needs at least one digit and one letter
		// anywhere, with no length rule, so "a1" passes and "abcdef" fails.
		if (!Regex.IsMatch (newPasswordInputF.text.Trim (), @"(?=.*[0-9])(?=.*[a-zA-Z])")) {
			confirmPINotify.text = TA_LocalizationManager.Instance.GetString ("KEY_PLEASE_CHECK_INPUT_ERROR");
			return;
		}
		BusinessAPI.FindPassword (phoneAreaCode.text.Trim (), phoneNumberInputF.text.Trim (), newPasswordInputF.text.Trim (), verificationInputF.text.Trim (), OnReceiveFindPasswordData);
	}
	private void OnReceiveFindPasswordData (FindPasswordClass res)
	{
		if (res == null) {
			confirmPINotify.text = TA_LocalizationManager.Instance.GetString ("KEY_PLEASE_CHECK_YOUR_NET");
			return;
		}
		if (!string.IsNullOrEmpty (AuthenticationService.Instance.ParseMsgTo (res.s))) {
			res.msg = AuthenticationService.Instance.ParseMsgTo (res.s);
			confirmPINotify.text = res.msg;
		}
		if (res.s == 200) {
			notify.Template ().Show (TA_LocalizationManager.Instance.GetString ("KEY_UPPASSWORD_MESSAGE") + res.msg, 2f);
			// Closing goes through the cancel button's own onClick handlers, whatever they are
			// wired to in the scene.
			cancelBtn.onClick.Invoke ();
		} else {
			confirmPINotify.text = res.msg;
		}
	}
	#endregion
	private void OnDisable ()
	{
		getVerificationBtn.onClick.RemoveListener (OnGetVerificationClicked);
		okBtn.onClick.RemoveListener (OnConfirmBtnClick);
	}

	public void RefreshPanelData ()
	{
		// The area code defaults to "86"; every other field and notice is emptied, and the
		// cooldown label and button are reset.
		phoneAreaCode.text = "86";
		phoneNumberInputF.text = string.Empty;
		phoneNotify.text = string.Empty;
		verificationInputF.text = string.Empty;
		verificationNotify.text = string.Empty;
		newPasswordInputF.text = string.Empty;
		confirmPasswordInputF.text = string.Empty;
		confirmPINotify.text = string.Empty;
		getVerificationBtn.interactable = true;
		verificationLeftSecondText.text = string.Empty;
	}
}
