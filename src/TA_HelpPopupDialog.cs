/*
 * Runs a help popup whose buttons open the online manual, check for an app update, show the
 * shortcut-key or about panels, or play a guide movie, and then hide the popup. The update check
 * passes onCheckUpdateComplete to BusinessAPI.checkUpdate as a callback and hides the popup after
 * sending the request. The result dialogs are built from the serialized templates through
 * ShowDialogModal. The current language from the localization singleton picks the manual's query
 * string and decides whether the guide movie plays.
 */
using System;
using Newtonsoft.Json;
using ElraVex;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class TA_HelpPopupDialog : MonoBehaviour
{
    public Button ManulBtn;
    public Button CheckUpdateBtn;
    public Button ShortcutKeyBtn;
    public Button AboutBtn;
    public Button GuideBtn;
    public Button BgBtn;
	public GameObject ShortcutKeyDialog;
	public GameObject AboutDialog;
	[SerializeField]
	private global::UIWidgets.Dialog ConfirmDialogTemplate;
	[SerializeField]
	private global::UIWidgets.Dialog updateDialogTemplate;

    public void OnManelBtnClicked()
    {
        string lang = string.Empty;
        // Chinese gets the "cn" query, and every other language falls back to "en".
        if (TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.curLang == TA_LocalizationManager.Chinese)
        {
            lang = "?lang=cn";
        }
        else
        {
            lang = "?lang=en";
        }
        Application.OpenURL(string.Format("http://docs.example/help{0}", lang));
    }

	public void OnCheckUpdateBtnClicked()
	{
        BusinessAPI.checkUpdate((onCheckUpdateComplete));
        CloseHelpDialog();
	}

	private void onCheckUpdateComplete(CheckUpdateJsonClass data)
	{
		// A null result or any status other than 200 shows the connection-failure dialog instead.
		if (data != null && data.s == 200) {
			// With status 200, isUpdate 0 reports no update, 1 offers a download with Cancel, and
			// 2 offers only the download button. Any other value shows no dialog.
			if (data.data.isUpdate == 0) {
				ShowDialogModal (ConfirmDialogTemplate,
					string.Empty,
					TA_LocalizationManager.Instance.GetString ("KEY_NO_UPDATE"),
					new global::UIWidgets.DialogActions {
						{ TA_LocalizationManager.Instance.GetString ("KEY_OK"), Dialog.Close },
					}, TA_LocalizationManager.Instance.GetString ("KEY_CANCEL"));
			}
			if (data.data.isUpdate == 1) {
				ShowDialogModal (updateDialogTemplate,
					TA_LocalizationManager.Instance.GetString ("KEY_UPDATE_TOTAL"),
					TA_LocalizationManager.Instance.GetString ("KEY_UPDATE_MESSAGE_KETAOHUA") + Environment.NewLine + Environment.NewLine + data.data.desc,
					new global::UIWidgets.DialogActions {
						{
							TA_LocalizationManager.Instance.GetString ("KEY_OK"),
							() => {
								// The download is started with the URL from the response.
								// Returning true closes the dialog like Dialog.Close does.
								TA_MonoBehaviourSingleton<UpdateDownloadingManager>.Instance.DownloadFile(data.data.url,string.Empty,string.Empty,true);
								return true;
							}
						},
						{ TA_LocalizationManager.Instance.GetString ("KEY_CANCEL"), Dialog.Close }
					}, TA_LocalizationManager.Instance.GetString ("KEY_OK"));
                // The event is logged when the dialog is shown, whether or not the user accepts.
                TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.AddEventLog(new EventLog(EventLogType.Event_AppUpdate, string.Empty, string.Empty, string.Empty));
			}
			// This case gives no Cancel action, so the only button starts the download.
			if (data.data.isUpdate == 2) {
				ShowDialogModal (updateDialogTemplate,
					TA_LocalizationManager.Instance.GetString ("KEY_UPDATE_TOTAL"),
					TA_LocalizationManager.Instance.GetString ("KEY_UPDATE_MESSAGE_KETAOHUA") + Environment.NewLine + Environment.NewLine + data.data.desc,
					new global::UIWidgets.DialogActions {
						{
							TA_LocalizationManager.Instance.GetString ("KEY_OK"),
							() => {
								TA_MonoBehaviourSingleton<UpdateDownloadingManager>.Instance.DownloadFile(data.data.url,string.Empty,string.Empty,true);
								return true;
							}
						},
					}, TA_LocalizationManager.Instance.GetString ("KEY_OK"));
                TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.AddEventLog(new EventLog(EventLogType.Event_AppUpdate, string.Empty, string.Empty, string.Empty));
			}
		} else {
			ShowDialogModal (updateDialogTemplate,
				string.Empty,
				TA_LocalizationManager.Instance.GetString ("KEY_CONNECT_FAIL"),
				new global::UIWidgets.DialogActions {
					{ TA_LocalizationManager.Instance.GetString ("KEY_OK"), Dialog.Close },
				}, TA_LocalizationManager.Instance.GetString ("KEY_CANCEL"));
		}

	} 

	public void OnShortcutKeyBtnClicked()
	{
        // The null check lets a scene leave the panel unassigned; the popup still closes.
        if (ShortcutKeyDialog != null)
        {
            ShortcutKeyDialog.SetActive(true);
        }
        CloseHelpDialog();
	}

	public void OnAboutBtnClicked()
	{
        if (AboutDialog != null)
        {
            AboutDialog.SetActive(true);
        }
        CloseHelpDialog();
	}

	public void OnBgBtnClicked()
	{
		// A tap on the background hides the popup, as CloseHelpDialog does.
		this.gameObject.SetActive(false);
	}

    private void CloseHelpDialog()
    {
        this.gameObject.SetActive(false);
    }

	public void ShowDialogModal(global::UIWidgets.Dialog useDialog, string title, string msg, global::UIWidgets.DialogActions btns, string foucsBtn)
	{
		// Shows a copy made by Template(), so the serialized template is never shown directly.
		var dialog = useDialog.Template();
		dialog.Show(title: title,
			message: msg,
			buttons: btns,
			focusButton: foucsBtn,
			modalColor: new Color(1, 1, 1, 0.23529412f));
	}

    public void GuideBtnShowMovie()
    {
        // The guide movie plays only for Chinese; other languages just close the popup.
        if (TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.curLang == TA_LocalizationManager.Chinese)
        {
            TA_MonoBehaviourSingleton<ElraVex.TA_FTEManager>.Instance.ShowMoviePanel("http://media.example/help.mp4");
        }
        CloseHelpDialog();
        
    }
}
