/*
 * Runs the startup gate of update check, licence check and login. Start forces 1920x1080
 * fullscreen and requests an update check, and DefaultCheckUpdateComplete either offers a download
 * or continues to CheckNeedLogin. Without a valid token, the licence dialog's OK button starts a
 * verification chain. authenticationCallback reads the typed key, authenticationInputCallback
 * routes the result, and on success LiscenseSucces hides the dialog and reruns the update check,
 * which loops back to CheckNeedLogin. The loading notification made in the OK handler is shared
 * state that each later callback hides.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ElraVex;
using UIWidgets;
using DG.Tweening;
using Newtonsoft.Json;

public class LicenseManager : TA_MonoBehaviourSingleton<LicenseManager>{

	public override bool CustomDontDestroyOnLoad
	{
		get
		{
			return false;
		}
	}
    [SerializeField]
    private Dialog licenseDialogTemplate;
	private Dialog licenseDialog;

	[SerializeField]
	private Dialog updateDialogTemplate;
	private Dialog updateDialog;

	[SerializeField]
	public Notify notifyAudoHide;
	private Notify loadingNotity;

	// Use this for initialization
	void Start () {
		changeResolution ();
		BusinessAPI.checkUpdate (DefaultCheckUpdateComplete);
	}

	void changeResolution ()
	{
		//更改屏幕分辨率
		Screen.SetResolution (1920, 1080, true);

	}

	void ShowLicenseViewTemplete(string msg)
	{
		// Any earlier licence dialog is hidden first so only one copy is ever on screen.
		if(licenseDialog!=null)
		{
			licenseDialog.Hide();
			licenseDialog=null;
		}

		licenseDialog = licenseDialogTemplate.Template ();
		licenseDialog.Show (TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_LICENSE_KEY_TITLE"),msg,
			new DialogActions()
			{
				{TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_OK"), () => {
					// Stored in a field because the verification callbacks must hide it later.
					loadingNotity = notifyAudoHide.Template();
					loadingNotity.Show(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CHECKING_LICENSE"), null, null, null, null, null, NotifySequence.None, 0.3f, false, null);
					statAuthenticate();
					// Returning false keeps the dialog open while verification runs; it is hidden
					// explicitly in LiscenseSucces on success.
					return false; 
				} },
				{TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CANCEL"), () => {
					Application.Quit();
					return true; 
				} }
			}, TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_OK"),null,null,true,null,new Color(1,1,1,60.0f/255.0f),null);
	}

	//验证Liscense
	bool statAuthenticate()
	{

		// This first verification sends no key; its outcome leads into authenticationCallback.
		AuthenticationService.Instance.connectToVerfyLicense (authenticationCallback);
		return false;
	}


	/// <summary>
	/// The res and msg arguments are not read; the branch depends only on what is in the key field.
	/// </summary>
	void authenticationCallback(bool res ,string msg){
		LicenseInputHelper inputHelper = licenseDialog.GetComponent<LicenseInputHelper>();

		// An empty key field ends the attempt with the failure notice and leaves the dialog open
		// for retry.
		if (String.IsNullOrEmpty (inputHelper.LicenseKey.text)) {
			loadingNotity.Hide();
			notifyAudoHide.Template ().Show (TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CHECK_LICENSE_FALSE"), 2, null, null, null, null, NotifySequence.None, 0.3f, false, null);
		} else if (inputHelper.Validate ()) {
			// The trimmed key is verified, so surrounding spaces in the field do not matter.
			AuthenticationService.Instance.connectToVerfyLicense (authenticationInputCallback, inputHelper.LicenseKey.text.Trim ());
		} else {
			// A key that fails the local format check is reported as a failed verification without
			// contacting the service.
			authenticationInputCallback (false, TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString ("KEY_CHECK_LICENSE_FALSE"));
		}
	}

	void authenticationInputCallback(bool inputSucces,string msg)
	{
		if(inputSucces)
		{
			LiscenseSucces (inputSucces,msg);
		}
		else
		{
			loadingNotity.Hide();
			notifyAudoHide.Template().Show(msg,2,null,null,null,null,NotifySequence.None,0.3f,false,null);
		}
	}

	void LiscenseSucces(bool succes,string msg)
	{
		if(succes)
		{
			licenseDialog.Hide();
			// Rerunning the update check routes back through CheckNeedLogin, which now finds a
			// valid token.
			BusinessAPI.checkUpdate(DefaultCheckUpdateComplete);
			loadingNotity.Hide();
			notifyAudoHide.Template().Show(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CHECK_LICENSE_TRUE"),2,null,null,null,null,NotifySequence.None,0.3f,false,null);
		}
		else
		{
			loadingNotity.Hide();
			notifyAudoHide.Template().Show(msg,2,null,null,null,null,NotifySequence.None,0.3f,false,null);
		}
	}

	void DefaultCheckUpdateComplete(CheckUpdateJsonClass data)
	{
		// Set before any branching, so it is true whatever the response.
		TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.showedUpdateDialog = true;
		// When data is non-null but s is not 200, neither branch runs and the flow stops here.
		if (data != null && data.s == 200) {
			if (data.data.isUpdate == 1) {
				updateDialog = updateDialogTemplate.Template ();
				updateDialog.Show (TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString ("KEY_UPDATE_TOTAL"), TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString ("KEY_UPDATE_MESSAGE_KETAOHUA") + System.Environment.NewLine + System.Environment.NewLine + data.data.desc,
					new DialogActions () {
					{ TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString ("KEY_OK"), () => {
							TA_MonoBehaviourSingleton<UpdateDownloadingManager>.Instance.DownloadFile (data.data.url, string.Empty, string.Empty, true);
							return true;
						} },
					{ TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString ("KEY_CANCEL"), () => {
									CheckNeedLogin ();
									return true;
								} }
				}, TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString ("KEY_OK"));

				TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.AddEventLog (new EventLog (EventLogType.Event_AppUpdate, string.Empty, string.Empty, string.Empty));
			} else if (data.data.isUpdate == 2) {

				updateDialog = updateDialogTemplate.Template ();
				updateDialog.Show (
					TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString ("KEY_UPDATE_TOTAL"), TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString ("KEY_UPDATE_MESSAGE_KETAOHUA") + System.Environment.NewLine + System.Environment.NewLine + data.data.desc,
					new DialogActions () {
						{ TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString ("KEY_OK"), () => {
								TA_MonoBehaviourSingleton<UpdateDownloadingManager>.Instance.DownloadFile(data.data.url,string.Empty,string.Empty,true);
								return true;
							} }
					}, TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString (null));

				TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.AddEventLog (new EventLog (EventLogType.Event_AppUpdate, string.Empty, string.Empty, string.Empty));
			} else if (data.data.isUpdate == 0) {
				CheckNeedLogin ();
			}
		} else if(data==null) {
			CheckNeedLogin ();
		}
	
	}

	/// <summary>
	/// Without a valid licence token the licence dialog shows; otherwise sends the user to the login
	/// panel when the project requires login, else straight to the world map.
	/// </summary>
	void CheckNeedLogin()
	{
		if(!AuthenticationService.Instance.hasValidToken())
		{
			ShowLicenseViewTemplete(string.Empty);
			return;
		}
		if(TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.needLogin)
		{
			TA_MonoBehaviourSingleton <ClientLoginManager >.Instance.loginPanel.GetComponent<LoginPanel>().Show(true);
		}
		else
		{
			TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.GotoWorldMap();
		}
	}
}
