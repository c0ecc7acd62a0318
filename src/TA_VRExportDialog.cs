/*
 * Lets the user pick one of two VR export targets and carries out the choice when OK is pressed.
 * The first choice hides the dialog and runs DapengAction. The second saves the project through
 * the editor's Save button and sends a logged-out user to the login button. Otherwise it exports
 * the scene, zips the export and uploads the archive to the cloud. A notification cloned from the
 * serialized template reports progress and results.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ElraVex;
using System.IO;
using UIWidgets;

public class TA_VRExportDialog : MonoBehaviour {

    public UnityEngine.UI.Button OKBtn;
    public Image DapengBg;
    public Image YitijiBg;
    public Text TipText;
    /// <summary>
    /// Reset to true on every enable, so the dialog always opens on the first option.
    /// </summary>
    private bool bChooseDapeng = false;
    public Action DapengAction;

    [SerializeField]
    Notify notify;
    Notify notifyTempelete;

    public Button loginBtn;
    private float notityHideDelay = 2f;
    private void OnEnable()
    {
        bChooseDapeng = true;
        UpdateItemBg();

        // Paired with the removal in OnDisable, so showing the dialog again does not attach the
        // handler twice.
        if (OKBtn != null)
        {
            OKBtn.onClick.AddListener(OnOKClicked);
        }
    }

    private void OnDisable()
    {
        if (OKBtn != null)
        {
            OKBtn.onClick.RemoveListener(OnOKClicked);
        }
    }

    public void OnCloseBtnClicked()
    {
        Show(false);
    }

    public void OnOKClicked()
    {
        if (bChooseDapeng)
        {
            this.Show(false);
            if (DapengAction != null)
            {
                DapengAction();
            }
        }
        else
        {
            // A fresh notification is cloned on each click and kept in the field, because
            // ZipProject reuses it to replace the uploading notice with the result.
            notifyTempelete = notify.Template();
            Button btn = TA_EditorTopToolPanel.instance.SaveBtn;
            // A project that was never saved stops here: the dialog closes and the save is
            // triggered, so the export has to be started again afterwards.
            if (TA_ProjectManager.Instance.IsNewProject())
            {
                notifyTempelete.Show(TA_LocalizationManager.Instance.GetString("KEY_PLAESE_SAVE"),notityHideDelay);
                Show(false);
                btn.onClick.Invoke();
                return;
            }
            else
            {
                notifyTempelete.Show(TA_LocalizationManager.Instance.GetString("KEY_AUTO_SAVED"), notityHideDelay);
                btn.onClick.Invoke();
            }

            // Reached only for a saved project, after its save has been triggered again.
            if (TA_ProjectManager.Instance.curLogState == LogState.Logout)
            {
                notifyTempelete.Show(TA_LocalizationManager.Instance.GetString("KEY_PLEASE_LOGIN"), notityHideDelay);
                loginBtn.onClick.Invoke();
                return;
            }
            else
            {
                Debug.Log(Path.GetDirectoryName(TA_EditorApplication.CurrentLoadedProjectPath));
                Debug.Log(TA_ProjectManager.Instance.currentProject.ProjectName);
                TA_SceneManager.Instance.ExportTo(Application.persistentDataPath);
                ZipProject();
                return;
            }
            
        }
    }
     void ZipProject()
    {
        notifyTempelete.Show(TA_LocalizationManager.Instance.GetString("KEY_UPLOADING"));
        // For a project named Hall in venue Main this gives Hall_Main.zip, written directly under
        // persistentDataPath.
        string zipfilename = TA_ProjectManager.Instance.currentProject.ProjectName + "_"+ TA_EditorApplication.CurrentVenueName+ ".zip";
        string storagepath = Application.persistentDataPath;
        string destzipfilename = Path.Combine(storagepath, zipfilename);
        // Zips the ExportProject folder under the same directory that ExportTo was given in
        // OnOKClicked.
        ZipUtil.Zip(destzipfilename, Path.Combine(Application.persistentDataPath, "ExportProject"));

        bool upload = false;
        // A missing archive counts as a failed upload.
        if (!File.Exists(destzipfilename))
        {
            Debug.Log("不存在文件");
        }
        else
        {
            upload = BusinessAPI.UploadToCloud(zipfilename, destzipfilename);
        }
        string msg = upload ? TA_LocalizationManager.Instance.GetString("KEY_UPLOAD_SUCCESS") : TA_LocalizationManager.Instance.GetString("KEY_UPLOAD_FAILD");
        // The uploading notice was shown without a hide delay, so it is hidden before the result
        // is shown for notityHideDelay seconds.
        notifyTempelete.Hide();
        notifyTempelete.Show(msg,notityHideDelay);
    }

    public void Show(bool show)
    {
        this.gameObject.SetActive(show);
    }

    public void OnDapengBtnClicked()
    {
        bChooseDapeng = true;
        UpdateItemBg();
    }

    public void OnYitijiBtnClicked()
    {
        bChooseDapeng = false;
        UpdateItemBg();
    }

    private void UpdateItemBg()
    {
        DapengBg.gameObject.SetActive(bChooseDapeng);
        YitijiBg.gameObject.SetActive(!bChooseDapeng);

        // Only the cloud tip has its literal backslash-n sequences turned into real line breaks.
        TipText.text = bChooseDapeng ? TA_LocalizationManager.Instance.GetString("KEY_VR_EXPORT_TIP_DAPENG")
            : TA_LocalizationManager.Instance.GetString("KEY_UPLOAD_FILE_TO_CLOUD").Replace("\\n","\n");
    }
}
