/*
 * Builds the WorldMap scene in code with a SceneKit. Build first makes or reuses the managers,
 * then creates a canvas. That canvas's TA_WorldMapMenuUIManager and TA_WorldMapHeaderView get
 * their buttons, dialog templates, open-project window, event log and banner by direct assignment.
 * Build ends with the account panels and kit.Finish. Btn and Label are the shared builders: each
 * button made by Btn has an Image, a Button and a Label child, and the label is localized only
 * when a key is given. The load-file and save dialogs are not built into the scene; their builder
 * methods are registered with Resources at most once, guarded by a static flag, and the project
 * manager loads them by name.
 */
using ElraVex;
using ElraVex.UI;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Scene WorldMap: the venue buttons, the header (help, language, exit, competition, account),
    /// the open-project window, the event log, the banner and the modal file dialogs; also the
    /// managers kept across scenes when the run did not come from Boot.
    /// </summary>
    public static class WorldMapScene
    {
        /// <summary>
        /// Each entry pairs the venue stored on that button's TA_LoadLevel with the key of its
        /// label; the enum name also names the button, so (TA_Venue.Aquarium, "KEY_AQUARIUM") gives
        /// a child named Aquarium under Venues. A new entry here gets its button with no other
        /// change in Build.
        /// </summary>
        static readonly (TA_Venue venue, string key)[] venueButtons =
        {
            (TA_Venue.Aquarium, "KEY_AQUARIUM"),
            (TA_Venue.Physics, "KEY_PHYSICS"),
            (TA_Venue.Port, "KEY_PORT"),
            (TA_Venue.Lab, "KEY_DIY_LAB"),
            (TA_Venue.Microorganism, "KEY_MICROORGANISM"),
            (TA_Venue.Chess, "KEY_CHESS"),
        };

        /// <summary>
        /// Order matters: the confirm and update dialogs exist before the header view and the help
        /// dialog receive them, and the header exists before the account buttons are placed in it;
        /// kit.Finish runs last, after every reference is assigned.
        /// </summary>
        public static void Build()
        {
            var kit = new SceneKit();
            EventSystem events = kit.Root<EventSystem>("EventSystem");
            // Managers come before the canvas, so the project manager and its registered dialog
            // prefabs are in place before any UI is built.
            AddManagers(kit);
            GameObject canvas = kit.Canvas("Canvas");
            TA_WorldMapMenuUIManager menu = canvas.AddComponent<TA_WorldMapMenuUIManager>();
            menu.curEventSystem = events;
            menu.cloudAnimator = SceneKit.Child<Animator>(canvas, "cloudAnimator");

            // Seven buttons end up under Venues: the six from venueButtons, then ITEC.
            GameObject venues = SceneKit.Child(canvas, "Venues", true, typeof(RectTransform));
            foreach (var (venue, key) in venueButtons)
            {
                // Each venue button carries its own TA_LoadLevel, and its click listener is that
                // component's LoadLevel, so a click acts on the venue stored on that same button.
                Button button = Btn(venues, venue.ToString(), key);
                TA_LoadLevel level = button.gameObject.AddComponent<TA_LoadLevel>();
                level.Venue = venue;
                button.onClick.AddPersistentListener(new System.Action(level.LoadLevel));
            }
            // ITEC is not a TA_Venue: it uses LoadCarScene with the scene name
            // TA_ProjectManager.ITEC, and it shares the KEY_COMPETITION label with the header's
            // CompetitionBtn.
            Button itec = Btn(venues, "ITEC", "KEY_COMPETITION");
            LoadCarScene car = itec.gameObject.AddComponent<LoadCarScene>();
            car.loadSceneName = TA_ProjectManager.ITEC;
            itec.onClick.AddPersistentListener(new System.Action(car.LoadtoCarScene));

            // Both dialog templates start inactive, with the flag false as for the other popups
            // and templates built here.
            Dialog confirm = SceneKit.Child<Dialog>(canvas, "ConfirmDialogTemplate", false);
            Dialog update = SceneKit.Child<Dialog>(canvas, "updateDialogTemplate", false);
            // One confirm object is shared by the menu, the header view and the help dialog, and
            // one update object by the menu and the help dialog; replacing either here changes it
            // for all of them.
            SceneKit.Set(menu, "ConfirmDialogTemplate", confirm);
            SceneKit.Set(menu, "updateDialogTemplate", update);

            GameObject header = SceneKit.Child(canvas, "Header", true, typeof(RectTransform));
            TA_WorldMapHeaderView headerView = header.AddComponent<TA_WorldMapHeaderView>();
            headerView.NewBtn = Btn(header, "NewBtn", "KEY_NEW_PROJECT");
            headerView.OpenBtn = Btn(header, "OpenBtn", "KEY_OPEN_PRODUCT");
            headerView.ExportBtn = Btn(header, "ExportBtn", "KEY_SAVE_AS");
            headerView.HelpBtn = Btn(header, "HelpBtn", "KEY_HELP");
            headerView.LanguageBtn = Btn(header, "LanguageBtn", "KEY_LANGUAGE");
            headerView.ExitBtn = Btn(header, "ExitBtn", "KEY_EXIT");
            headerView.CompetitionBtn = Btn(header, "CompetitionBtn", "KEY_COMPETITION");
            SceneKit.Set(headerView, "ConfirmDialogTemplate", confirm);

            menu.Container = SceneKit.Child(canvas, "Container", true, typeof(RectTransform)).transform;
            // The open-project window is an inactive object under the canvas, not an asset, and
            // serves the menu as its RecWndPrefab template.
            menu.RecWndPrefab = OpenProjectWindow(canvas);

            // The log view starts inactive; its row template "Log" is an inactive sibling of the
            // "Logs" container, not a child of it, and reaches the view only as DefaultItem.
            GameObject log = SceneKit.Child(canvas, "EventLogView", false, typeof(RectTransform));
            TA_EventLogListView logView = log.AddComponent<TA_EventLogListView>();
            logView.Container = SceneKit.Child(log, "Logs", true, typeof(RectTransform)).transform;
            GameObject logItem = SceneKit.Child(log, "Log", false, typeof(RectTransform));
            TA_EventLogItemComponent logRow = logItem.AddComponent<TA_EventLogItemComponent>();
            logRow.contentText = SceneKit.Child<Text>(logItem, "contentText");
            logView.DefaultItem = logRow;
            menu.EventLogView = logView;

            menu.bannerNewsPanel = SceneKit.Child(canvas, "bannerNewsPanel", false, typeof(RectTransform));
            // The banner button is built directly, not through Btn, so it has a RawImage and no
            // Label.
            menu.bannerBtn = SceneKit.Child(menu.bannerNewsPanel, "bannerBtn", true, typeof(RawImage), typeof(Button)).GetComponent<Button>();
            menu.loadingGo = SceneKit.Child(menu.bannerNewsPanel, "loadingGo", true, typeof(Image));

            // The help dialog gets the same confirm and update templates as the menu; the language
            // dialog needs none.
            headerView.HelpDialog = HelpDialog(canvas, confirm, update);
            headerView.LangDialog = LanguageDialog(canvas);
            ModalWindow(canvas);

            // LogBtn and SignUpBtn go into the header but belong to the account manager, so they
            // are assigned after AccountPanels.Build returns it.
            ClientLoginManager accounts = AccountPanels.Build(kit, canvas, false);
            accounts.LogBtn = Btn(header, "LogBtn", "KEY_ACCOUNT");
            accounts.SignUpBtn = Btn(header, "SignUpBtn", "KEY_SIGN_UP");
            kit.Finish();
        }

        /// <summary>
        /// The managers Boot keeps across scenes, made here when the run began at this scene (the
        /// project manager with its file and save dialogs), and those kept once a scene holds them:
        /// the venue settings and the tutorial manager, as the WorkSpace scene makes them.
        /// </summary>
        public static void AddManagers(SceneKit kit)
        {
            // ProjectManager runs first and registers the dialog prefabs whether or not a project
            // manager already exists.
            ProjectManager(kit);
            // A localization or fade manager already in the scene, such as one kept from Boot, is
            // reused; otherwise one root object of that type is made, so this call adds at most
            // one of each.
            if (Object.FindObjectOfType<TA_LocalizationManager>() == null)
            {
                kit.Root("TA_LocalizationManager", typeof(TA_LocalizationManager));
            }
            if (Object.FindObjectOfType<FadeTransition>() == null)
            {
                kit.Root("FadeTransition", typeof(FadeTransition));
            }
            WorkSpaceScene.VenueConfig(kit);
            WorkSpaceScene.FteManager(kit);
        }

        /// <summary>
        /// TA_ProjectManager as Boot holds it, with its file and save dialog prefabs, unless one is
        /// kept from an earlier scene.
        /// </summary>
        public static void ProjectManager(SceneKit kit)
        {
            // Registration comes before the two Resources.Load calls below, which look the prefabs
            // up by the same names.
            RegisterPrefabs();
            if (Object.FindObjectOfType<TA_ProjectManager>() == null)
            {
                TA_ProjectManager manager = kit.Root<TA_ProjectManager>("TA_ProjectManager");
                // GetComponent finds these components because FileDialog and SaveDialogPrefab put
                // TA_FileDialog and SaveDialog on the root object they return.
                manager.DialogPrefab = Resources.Load<GameObject>("LoadFileDialog").GetComponent<TA_FileDialog>();
                manager.saveDialogPrefab = Resources.Load<GameObject>("SaveDialog").GetComponent<SaveDialog>();
            }
        }

        /// <summary>
        /// Static, so once RegisterPrefabs has run it stays set for the rest of the run; a later
        /// Build, or another scene calling ProjectManager, registers nothing again.
        /// </summary>
        static bool registered;

        /// <summary>
        /// The prefabs the project manager opens in the modal window: "LoadFileDialog" (loaded
        /// by that name in the code) and the save dialog.
        /// </summary>
        static void RegisterPrefabs()
        {
            if (registered)
            {
                return;
            }
            registered = true;
            // The methods themselves are passed as builders; no dialog object is built at this
            // point.
            Resources.RegisterPrefab("LoadFileDialog", FileDialog);
            Resources.RegisterPrefab("SaveDialog", SaveDialogPrefab);
        }

        /// <summary>
        /// Builds the load-file dialog as a root object with TA_FileDialog: directory crumbs with
        /// back, forward and up buttons, a scroll area, a file name field with its placeholder, OK
        /// and Cancel, and a row template.
        /// </summary>
        static GameObject FileDialog()
        {
            GameObject go = new GameObject("FileDialog", typeof(RectTransform));
            TA_FileDialog dialog = go.AddComponent<TA_FileDialog>();
            dialog.DirectoryCrumbsField = SceneKit.Child<InputField>(go, "DirectoryCrumbsField");
            // With a null key, Back, Forward and Up get a plain Label that no language switch
            // changes.
            dialog.BackButton = Btn(go, "BackButton", null);
            dialog.ForwardButton = Btn(go, "ForwardButton", null);
            dialog.UpButton = Btn(go, "UpButton", null);
            dialog.ScrollContent = SceneKit.Child(go, "ScrollContent", true, typeof(RectTransform));
            dialog.FileInputField = SceneKit.Child<InputField>(go, "FileInputField");
            dialog.PlaceholderText = SceneKit.Child<Text>(dialog.FileInputField.gameObject, "Placeholder");
            dialog.SaveButton = Btn(go, "SaveButton", "KEY_OK");
            // Finds the Label that Btn put under SaveButton, inactive ones included, and gives the
            // dialog that OK button's text component.
            dialog.ButtonText = dialog.SaveButton.GetComponentInChildren<Text>(true);
            dialog.CancelButton = Btn(go, "CancelButton", "KEY_CANCEL");

            // The row template is a new root object, not a child of the dialog; it reaches the
            // dialog only through RowButtonPrefab.
            GameObject row = new GameObject("Row", typeof(RectTransform));
            TA_SaveDialogButton rowButton = row.AddComponent<TA_SaveDialogButton>();
            rowButton.RowButton = row.AddComponent<Button>();
            row.AddComponent<Image>();
            rowButton.Icon = SceneKit.Child(row, "Icon", true, typeof(Image));
            rowButton.Label = SceneKit.Child<Text>(row, "Label");
            dialog.RowButtonPrefab = rowButton;
            // The odd and even row styles are fresh TA_GUIStyle instances holding default values.
            dialog.OddRowStyle = ScriptableObject.CreateInstance<TA_GUIStyle>();
            dialog.EvenRowStyle = ScriptableObject.CreateInstance<TA_GUIStyle>();
            return go;
        }

        /// <summary>
        /// The save dialog is a root object with SaveDialog, a file name field and Save and Cancel
        /// buttons; unlike the load dialog it has no navigation or rows.
        /// </summary>
        static GameObject SaveDialogPrefab()
        {
            GameObject go = new GameObject("SaveDialog", typeof(RectTransform));
            SaveDialog dialog = go.AddComponent<SaveDialog>();
            dialog.FileInputField = SceneKit.Child<InputField>(go, "FileInputField");
            dialog.SaveButton = Btn(go, "SaveButton", "KEY_SAVE");
            dialog.CancelButton = Btn(go, "CancelButton", "KEY_CANCEL");
            return go;
        }

        /// <summary>
        /// The template of the open-project window: new, open and cancel, the version and the list
        /// of recently opened projects.
        /// </summary>
        static GameObject OpenProjectWindow(GameObject canvas)
        {
            GameObject go = SceneKit.Child(canvas, "RecWndPrefab", false, typeof(RectTransform));
            TA_OpenProjectWindow window = go.AddComponent<TA_OpenProjectWindow>();
            window.NewBtn = Btn(go, "NewBtn", "KEY_NEW_PROJECT");
            window.OpenBtn = Btn(go, "OpenBtn", "KEY_OPEN_PRODUCT");
            window.CancelBtn = Btn(go, "CancelBtn", "KEY_CANCEL");
            window.versionText = SceneKit.Child<Text>(go, "versionText");

            // The recent-project list follows the event log's pattern: a Projects container and an
            // inactive Project row template, which also carries an Image, handed to the view as
            // DefaultItem.
            GameObject list = SceneKit.Child(go, "RecentList", true, typeof(RectTransform));
            TA_RecentOpenedProjectListView listView = list.AddComponent<TA_RecentOpenedProjectListView>();
            listView.Container = SceneKit.Child(list, "Projects", true, typeof(RectTransform)).transform;
            GameObject item = SceneKit.Child(list, "Project", false, typeof(RectTransform), typeof(Image));
            TA_RecentOpenedProjectItemComponent row = item.AddComponent<TA_RecentOpenedProjectItemComponent>();
            row.PathText = SceneKit.Child<Text>(item, "PathText");
            row.LastSaveTime = SceneKit.Child<Text>(item, "LastSaveTime");
            row.ThumbnailImg = SceneKit.Child<Image>(item, "ThumbnailImg");
            listView.DefaultItem = row;
            return go;
        }

        /// <summary>
        /// Each help button calls a method of the same TA_HelpPopupDialog. The shortcut and about
        /// dialogs are built as inactive children of the canvas, not inside the help dialog, and
        /// are handed to it as objects.
        /// </summary>
        public static TA_HelpPopupDialog HelpDialog(GameObject canvas, Dialog confirm, Dialog update)
        {
            GameObject go = SceneKit.Child(canvas, "HelpDialog", false, typeof(RectTransform));
            TA_HelpPopupDialog help = go.AddComponent<TA_HelpPopupDialog>();
            help.BgBtn = Btn(go, "BgBtn", null);
            help.BgBtn.onClick.AddPersistentListener(new System.Action(help.OnBgBtnClicked));
            help.ManulBtn = Btn(go, "ManulBtn", "KEY_MANUAL");
            help.ManulBtn.onClick.AddPersistentListener(new System.Action(help.OnManelBtnClicked));
            help.CheckUpdateBtn = Btn(go, "CheckUpdateBtn", "KEY_CHECK_UPDATE");
            help.CheckUpdateBtn.onClick.AddPersistentListener(new System.Action(help.OnCheckUpdateBtnClicked));
            help.ShortcutKeyBtn = Btn(go, "ShortcutKeyBtn", "KEY_SHORTCUT_KEY");
            help.ShortcutKeyBtn.onClick.AddPersistentListener(new System.Action(help.OnShortcutKeyBtnClicked));
            help.AboutBtn = Btn(go, "AboutBtn", "KEY_ABOUT");
            help.AboutBtn.onClick.AddPersistentListener(new System.Action(help.OnAboutBtnClicked));
            help.GuideBtn = Btn(go, "GuideBtn", "KEY_GUIDE");
            help.GuideBtn.onClick.AddPersistentListener(new System.Action(help.GuideBtnShowMovie));
            SceneKit.Set(help, "ConfirmDialogTemplate", confirm);
            SceneKit.Set(help, "updateDialogTemplate", update);

            GameObject shortcut = SceneKit.Child(canvas, "ShortcutKeyDialog", false, typeof(RectTransform));
            TA_ShortcutKeyDialog shortcutDialog = shortcut.AddComponent<TA_ShortcutKeyDialog>();
            Label(shortcut, "Content", "KEY_SHORTCUT_CONTENT");
            shortcutDialog.ConfirmBtn = Btn(shortcut, "ConfirmBtn", "KEY_OK");
            // Each small dialog closes itself: its OK button calls its own Hide, not a method of
            // the help dialog.
            shortcutDialog.ConfirmBtn.onClick.AddPersistentListener(new System.Action(shortcutDialog.Hide));
            help.ShortcutKeyDialog = shortcut;

            GameObject about = SceneKit.Child(canvas, "AboutDialog", false, typeof(RectTransform));
            TA_AboutDialog aboutDialog = about.AddComponent<TA_AboutDialog>();
            Label(about, "Content", "KEY_ABOUT_CONTENT");
            aboutDialog.ConfirmBtn = Btn(about, "ConfirmBtn", "KEY_OK");
            aboutDialog.ConfirmBtn.onClick.AddPersistentListener(new System.Action(aboutDialog.Hide));
            help.AboutDialog = about;
            return help;
        }

        /// <summary>
        /// Every button here gets a null key, so CloseBtn has an unlocalized label and the two
        /// language buttons keep the fixed texts set below in every language.
        /// </summary>
        static TA_SwitchLanguage LanguageDialog(GameObject canvas)
        {
            GameObject go = SceneKit.Child(canvas, "LangDialog", false, typeof(RectTransform));
            TA_SwitchLanguage lang = go.AddComponent<TA_SwitchLanguage>();
            Button close = Btn(go, "CloseBtn", null);
            close.onClick.AddPersistentListener(new System.Action(lang.CloseLanguageDialog));
            lang.ChineseBtn = Btn(go, "ChineseBtn", null);
            lang.ChineseBtn.GetComponentInChildren<Text>(true).text = "中文";
            lang.ChineseBtn.onClick.AddPersistentListener(new System.Action(lang.OnChineseBtnClicked));
            lang.EnglishBtn = Btn(go, "EnglishBtn", null);
            lang.EnglishBtn.GetComponentInChildren<Text>(true).text = "English";
            lang.EnglishBtn.onClick.AddPersistentListener(new System.Action(lang.OnEnglishBtnClicked));
            return lang;
        }

        /// <summary>
        /// The modal overlay: Show turns on its direct children (title and contents).
        /// </summary>
        public static void ModalWindow(GameObject canvas)
        {
            GameObject go = SceneKit.Child(canvas, "TA_ModalWindow", true, typeof(RectTransform));
            TA_ModalWindow modal = go.AddComponent<TA_ModalWindow>();
            modal.WindowTitle = SceneKit.Child<Text>(go, "WindowTitle", false);
            modal.Contents = SceneKit.Child(go, "Contents", false, typeof(RectTransform));
        }

        /// <summary>
        /// A button with a label; the label follows the language when a key is given.
        /// </summary>
        public static Button Btn(GameObject parent, string name, string key)
        {
            // Each Btn object is active and has RectTransform, Image and Button, plus a child Text
            // named Label: Btn(header, "HelpBtn", "KEY_HELP") gives header/HelpBtn/Label with a
            // TA_LocalizationText whose KEY is KEY_HELP.
            GameObject go = SceneKit.Child(parent, name, true, typeof(RectTransform), typeof(Image), typeof(Button));
            Label(go, "Label", key);
            return go.GetComponent<Button>();
        }

        public static Text Label(GameObject parent, string name, string key)
        {
            Text text = SceneKit.Child<Text>(parent, name);
            // With a null key no TA_LocalizationText is added, so the Text keeps whatever is set
            // on it, as the language buttons' names do.
            if (key != null)
            {
                text.gameObject.AddComponent<TA_LocalizationText>().KEY = key;
            }
            return text;
        }
    }
}
