/*
 * Downloads an update file with WebClient behind a progress dialog, then launches the file and
 * quits the app. The WebClient callbacks only write progress, completion or the error into fields.
 * Update reads those fields every frame and does all UI work: refreshing the dialog, reporting
 * failure or starting the installer. The singleton persists across scene loads.
 */
using UnityEngine;
using System.IO;
using System;
using UnityEngine.UI;
using System.Diagnostics;
using ElraVex;
using UIWidgets;
using System.Net;
using System.ComponentModel;

public class UpdateDownloadingManager : TA_MonoBehaviourSingleton<UpdateDownloadingManager>
{
    bool startDownload = false;
    public GameObject downloadingDialogPrefab;
    GameObject realDownloadingDialog = null;
    Dialog downloadDialog = null;
    float progress = 0;
    bool completeDownload = false;
    bool completeAndInstall = false;
    Text showText;
    Slider progressSlider;

    WebClient client;
    string downloadFile;
    Exception downloadError;

    public override bool CustomDontDestroyOnLoad
    {
        get
        {
            return true;
        }
    }
    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// An empty savePath falls back to Application.dataPath, and a missing directory is created.
    /// With useOriName the file keeps the URL's last path segment, so a URL ending in /setup.exe
    /// saves as setup.exe. The dialog is created once and reused by later calls.
    /// </summary>
    public void DownloadFile(string downloadUrl, string savePath = "", string newFileName = "",bool useOriName = true)
    {
        if (string.IsNullOrEmpty(savePath))
        {
            savePath = Application.dataPath;
        }
        DirectoryInfo downloadDir = new DirectoryInfo(savePath);
        if (!downloadDir.Exists)
        {
            Directory.CreateDirectory(savePath);
        }
        if (realDownloadingDialog == null)
        {
            realDownloadingDialog = Instantiate(downloadingDialogPrefab);
            realDownloadingDialog.SetActive(true);
            realDownloadingDialog.transform.SetParent(this.transform, false);
            downloadDialog = realDownloadingDialog.GetComponent<Dialog>();
            downloadDialog.Show(TA_LocalizationManager.Instance.GetString("KEY_UPDATING"), null, null, null, null, null, true, null, new Color(1f, 1f, 1f, 60f / 255f), null);
            showText = downloadDialog.ContentText;
            progressSlider = downloadDialog.GetComponentInChildren<Slider>();
        }
        client = new WebClient();
        if (useOriName)
            newFileName = Path.GetFileName(downloadUrl);
        client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
        client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(DownloadFileCompleted);
        //下载新版本
        client.DownloadFileAsync(new Uri(downloadUrl), savePath + "/" + newFileName);
        downloadFile = Path.Combine(savePath, newFileName);
        startDownload = true;

    }

    #region WebClient下载
    void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        if (e.TotalBytesToReceive <= 0)
            return;

        // The percentage uses integer division: 512 of 2048 bytes gives 51200/2048 = 25, stored as
        // 25f. The check above skips servers that report no total length.
        progress=(e.BytesReceived * 100) / e.TotalBytesToReceive;


    }
    private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            UnityEngine.Debug.Log("Completed");
            completeDownload = true;
        }
        else
        {
            UnityEngine.Debug.Log(e.Error.ToString());
            downloadError = e.Error;
        }
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
        if (!startDownload)
        {
            return;
        }
        // completeAndInstall stops later frames from launching the installer again after the quit
        // request.
        if (!completeAndInstall)
        {
            if (downloadError != null)
            {
                // On error the progress dialog is reused to show the message, and OK destroys it.
                // Clearing startDownload stops the per-frame checks until DownloadFile is called
                // again.
                downloadDialog.Show(TA_LocalizationManager.Instance.GetString("KEY_DOWNLOAD_FAILED"), downloadError.Message,
                    new DialogActions { { TA_LocalizationManager.Instance.GetString("KEY_OK"), () => { Destroy(realDownloadingDialog); return true; } } });
                downloadError = null;
                startDownload = false;
            }
            else if (!completeDownload)
            {


                showText.text = progress + "%";
                // The slider takes 0 to 1, so a progress of 25 becomes 0.25.
                progressSlider.value = progress/100;
            }
            else
            {
                downloadDialog.TitleText.text = TA_LocalizationManager.Instance.GetString("KEY_DOWNLOAD_COMPLETE");
                showText.text = 100 + "%";
                client.CancelAsync();

                // UseShellExecute opens the downloaded file with the system's handler for its type
                // before the app quits.
                System.Diagnostics.Process.Start(new ProcessStartInfo(downloadFile) { UseShellExecute = true });
                Application.Quit();
                completeAndInstall = true;

            }
        }
    }
    void OnDisable()
    {
        // Cancels any download still running when this object is disabled.
        if (client != null)
            client.CancelAsync();
    }

}
