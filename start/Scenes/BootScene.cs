/*
 * Builds the boot scene in code through one SceneKit. It creates the project and localization
 * managers, the fade transition and the HTTP helper, then a canvas. It then wires the
 * update-download manager to its hidden download dialog and the licence manager to its licence,
 * update and notification templates under the canvas. Last come the account panels, and the build
 * ends with kit.Finish().
 */
using System;
using ElraVex;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Scene Boot: the managers kept across scenes, the licence and update flow, and the account panels.
    /// </summary>
    public static class BootScene
    {
        public static void Build()
        {
            var kit = new SceneKit();
            WorldMapScene.ProjectManager(kit);
            kit.Root("TA_LocalizationManager", typeof(TA_LocalizationManager));
            kit.Root("FadeTransition", typeof(FadeTransition));
            kit.Root("httpDataHelper", typeof(httpDataHelper));
            GameObject canvas = kit.Canvas("Canvas");

            UpdateDownloadingManager downloads = kit.Root<UpdateDownloadingManager>("UpdateDownloadingManager");
            // The dialog is created inactive under the download manager and kept as its template;
            // its Slider child named progress goes inside that template.
            GameObject downloading = SceneKit.Child(downloads.gameObject, "downloadingDialogPrefab", false, typeof(Dialog));
            SceneKit.Child<Slider>(downloading, "progress");
            downloads.downloadingDialogPrefab = downloading;

            LicenseManager licence = kit.Root<LicenseManager>("LicenseManager");
            GameObject licenceDialog = SceneKit.Child(canvas, "licenseDialogTemplate", false, typeof(Dialog), typeof(LicenseInputHelper));
            // These two templates are assigned by field name through SceneKit.Set, while
            // notifyAudoHide just below is assigned directly.
            SceneKit.Set(licence, "licenseDialogTemplate", licenceDialog.GetComponent<Dialog>());
            SceneKit.Set(licence, "updateDialogTemplate", SceneKit.Child<Dialog>(canvas, "updateDialogTemplate", false));
            licence.notifyAudoHide = SceneKit.Child<Notify>(canvas, "notifyAudoHide", false);

            ClientLoginManager accounts = AccountPanels.Build(kit, canvas, true);
            // The login manager's LogBtn and SignUpBtn are named here to be left unset in this
            // scene.
            kit.LeaveNull(accounts, "LogBtn", "SignUpBtn");
            kit.Finish();
        }
    }
}
