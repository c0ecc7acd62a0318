/*
 * Modal folder and file picker. It lists the subfolders of CurrentDirectory, or the logical drives
 * when that is empty, as row buttons, followed in file-browser mode by files matching
 * FilePatterns. Back and forward history is kept in two stacks. Clicking a row calls SetDirectory
 * or SetFile, and every navigation path ends in UpdateDirectoryContents, which rebuilds the rows.
 * Save combines the typed name with the current folder, hands both to the OnSave listeners and
 * hides the modal window; Cancel runs OnCancel and hides it.
 */
using System.Security.Cryptography;

namespace ElraVex.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using System.Collections;
    using System.IO;
    using System.Linq;

    public class TA_FileDialog : MonoBehaviour
    {
        public GameObject ScrollContent;
        public Button SaveButton;
        public Button CancelButton;
        public bool IsSave;
        public Text ButtonText;
        public Text PlaceholderText;
        public InputField DirectoryCrumbsField;
        public InputField FileInputField;

        [System.NonSerialized]
        public string CurrentDirectory;

        /// <summary>
        /// Back holds folders left by navigating, and Forward holds folders left by GoBack; a null
        /// or empty entry stands for the drives view.
        /// </summary>
        private Stack<string> Back = new Stack<string>();
        private Stack<string> Forward = new Stack<string>();
        public Button BackButton;
        public Button ForwardButton;
        public Button UpButton;
        public TA_SaveDialogButton RowButtonPrefab;
        public TA_GUIStyle OddRowStyle;
        public TA_GUIStyle EvenRowStyle;

        private bool m_isFileBrowser;

        /// <summary>
        /// Setting this rebuilds the rows at once; file rows appear only when it is true and a
        /// folder is open.
        /// </summary>
        public bool IsFileBrowser
        {
            get { return m_isFileBrowser; }
            set
            {
                m_isFileBrowser = value;
                UpdateDirectoryContents();
            }
        }

        private string[] m_filePatterns;

        public string[] FilePatterns
        {
            get { return m_filePatterns; }
            set
            {
                m_filePatterns = value;
                UpdateDirectoryContents();
            }
        }

        [System.NonSerialized]
        public string searchFile = string.Empty;

        public Callback<string, string> OnSave;
        public Callback OnCancel;

        /// <summary>
        /// Registered listeners are combined, and all of them run in registration order when Save
        /// succeeds.
        /// </summary>
        public void AddOnSaveListener(Callback<string, string> listener)
        {
            if (OnSave != null)
            {
                OnSave += listener;
            }
            else
            {
                OnSave = listener;
            }

        }

        public void AddOnCancelListener(Callback listener)
        {
            if (OnCancel != null)
            {
                OnCancel += listener;
            }
            else
            {
                OnCancel = listener;
            }
        }

        List<string> childList = new List<string>();
        void Awake()
        {
            if (!m_initialized)
            {
                Initialize();
            }
        }

        bool m_initialized;

        /// <summary>
        /// Listeners are cleared before being added, so repeated calls never stack duplicate
        /// handlers. SetDirectory also calls this because it can run before Awake, for example
        /// while the dialog object is still inactive.
        /// </summary>
        void Initialize()
        {
            m_initialized = true;
            DirectoryCrumbsField.interactable = true;
            DirectoryCrumbsField.onEndEdit.RemoveAllListeners();

            BackButton.onClick.RemoveAllListeners();
            ForwardButton.onClick.RemoveAllListeners();
            UpButton.onClick.RemoveAllListeners();
            CancelButton.onClick.RemoveAllListeners();
            SaveButton.onClick.RemoveAllListeners();

            DirectoryCrumbsField.onEndEdit.AddListener(SetDirectory);
            BackButton.onClick.AddListener(GoBack);
            ForwardButton.onClick.AddListener(GoForward);
            UpButton.onClick.AddListener(OpenParentDirectory);
            CancelButton.onClick.AddListener(Cancel);
            SaveButton.onClick.AddListener(Save);

            UpdateNavButtonInteractibility();
        }

        public void ChangePlaceholder(string str)
        {
            if (PlaceholderText != null)
            {
                PlaceholderText.text = str;
            }
        }

        public void SetDirectory(string directory)
        {
            // An empty or null argument selects the drives view. A non-empty path that does not
            // exist leaves CurrentDirectory and the history unchanged, but the rows are still
            // refreshed.
            bool setToDrivesView = string.IsNullOrEmpty(directory);
            // The name box can be edited only in save mode; in open mode it is filled by clicking
            // a row, through SetFile.
            FileInputField.interactable = IsSave;
            if (!m_initialized)
            {
                Initialize();
            }
            if (ValidDir(directory) || setToDrivesView)
            {
                Forward.Clear();
                // The old folder goes onto Back if it still exists, or if it was the drives view
                // and the new target is a real folder; going from the drives view to the drives
                // view records nothing. Example: at C:\a, SetDirectory("C:\b") leaves C:\a on top
                // of Back and Forward empty.
                if (ValidDir(CurrentDirectory) || (string.IsNullOrEmpty(CurrentDirectory) && !setToDrivesView))
                {
                    Back.Push(CurrentDirectory);
                }

                CurrentDirectory = directory;
            }

            UpdateDirectoryContents();
        }
        
        public void UpdateDirectoryContents()
        {
            string[] childList = null;
            if (string.IsNullOrEmpty(this.CurrentDirectory))
            {
                childList = Directory.GetLogicalDrives();
            }
            else
            {
                childList = Directory.GetDirectories(CurrentDirectory);
            }
            
            this.childList.Clear();
            // An entry is kept only when listing its own subfolders succeeds; entries that throw
            // UnauthorizedAccessException or IOException are dropped without notice.
            foreach(var path in childList)
            {
                try {
                   var children = Directory.GetDirectories(path);
                   if (children != null) 
                        this.childList.Add(path);
                }
                catch (System.UnauthorizedAccessException) {

                }catch(System.IO.IOException) {

                }
            }
            childList = this.childList.ToArray();
            
            UpdateNavButtonInteractibility();

            ScrollContent.SetActive(false);
            ClearScrollRect();

            if (childList != null)
            {
                DirectoryCrumbsField.text = CurrentDirectory;
                for (int i = 0; i < childList.Length; i++)
                {
                    TA_SaveDialogButton button = GameObject.Instantiate<TA_SaveDialogButton>(RowButtonPrefab);
                    bool isFile = false;
                    // When searchFile is set, a folder that contains that file becomes a
                    // selectable item. For searchFile project.json and folder D:\p holding it,
                    // clicking puts "p" in the name box, and Save then checks D:\p\project.json
                    // through Exists.
                    if (!string.IsNullOrEmpty(searchFile))
                    {
                        string tempPath = Path.Combine(childList[i], searchFile);
                        if (File.Exists(tempPath))
                        {
                            isFile = true;
                        }
                    }

                    if (isFile)
                    {
                        button.SetDelegateAndPath(SetFile, childList[i], false);
                    }
                    else
                    {
                        button.SetDelegateAndPath(SetDirectory, childList[i], true);
                    }

                    
                    button.transform.SetParent(ScrollContent.transform, false);
                }
            }

            // Files are listed after the folders, only in file-browser mode and never in the
            // drives view.
            if (IsFileBrowser && !string.IsNullOrEmpty(CurrentDirectory))
            {
                if (FilePatterns == null)
                {
                    // The backing field is set directly so the FilePatterns setter does not start
                    // a nested rebuild; a null pattern list means every file.
                    m_filePatterns = new string[]{ "*" };
                }
                childList = FilePatterns.SelectMany(
                    pattern => Directory.GetFiles(CurrentDirectory, pattern),
                    (pattern, f) => f
                    ).ToArray();

                for (int i = 0; i < childList.Length; i++)
                {
                    TA_SaveDialogButton button = GameObject.Instantiate<TA_SaveDialogButton>(RowButtonPrefab);
                    button.SetDelegateAndPath(SetFile, childList[i], true);
                    button.transform.SetParent(ScrollContent.transform, false);
                }
            }
            ScrollContent.SetActive(true);
        }

        private void ClearScrollRect()
        {
            foreach (Transform child in ScrollContent.transform)
            {
                ElraVex.TA_ObjectUtility.Destroy(child.gameObject);
            }
        }

        private bool ValidDir(string dir)
        {
            return dir != null && Directory.Exists(dir);
        }

        private void UpdateNavButtonInteractibility()
        {
            // Up is enabled only while CurrentDirectory exists. From a drive root it leads to the
            // drives view, and in the drives view it is disabled.
            BackButton.interactable = Back.Count > 0;
            ForwardButton.interactable = Forward.Count > 0;

            var parent = default(DirectoryInfo);

            var validDir = ValidDir(CurrentDirectory);
            if (validDir)
            {
                parent = Directory.GetParent(CurrentDirectory);
            }

            var enableUpToDrivesView = parent == null && validDir;
            UpButton.interactable = enableUpToDrivesView || validDir;
        }

        public void OpenParentDirectory()
        {
            // For C:\a the parent is C:\. For C:\, GetParent returns null, so the empty string
            // sends SetDirectory to the drives view, which records history as usual.
            var parent = Directory.GetParent(CurrentDirectory);
            SetDirectory(parent == null ? string.Empty : parent.FullName);
        }

        public void SetFile(string path)
        {
            FileInputField.text = Path.GetFileName(path);
        }

        public void GoBack()
        {
            // Back and forward move the current folder between the two stacks and refresh directly
            // without SetDirectory, so Forward is kept and the target folder is not checked again.
            if (Back.Count > 0)
            {
                Forward.Push(CurrentDirectory);
                CurrentDirectory = Back.Pop();
                UpdateDirectoryContents();
            }
        }

        public void GoForward()
        {
            if (Forward.Count > 0)
            {
                Back.Push(CurrentDirectory);
                CurrentDirectory = Forward.Pop();
                UpdateDirectoryContents();
            }
        }

        public void Cancel()
        {
            if (OnCancel != null)
                OnCancel();


            ElraVex.UI.TA_ModalWindow.Hide();
        }

        bool Exists(string fullName)
        {
            // With searchFile set, a path counts as existing when it is a folder that contains
            // that file; otherwise the path must itself be a file.
            if (string.IsNullOrEmpty(searchFile))
                return File.Exists(fullName);
            else
                return File.Exists(Path.Combine(fullName, searchFile));
        }

        public void Save()
        {

            var path = GetFilePath();
            // If the typed name is absolute, Path.Combine returns it unchanged. In the drives view
            // (an empty or null CurrentDirectory) it returns the name alone.
            string fullPath = Path.Combine(CurrentDirectory ?? string.Empty, path);

            // An empty name box ends the action without closing the dialog.
            if (string.IsNullOrEmpty(path)) {
                return;
            }

            // Open mode requires the target to exist; save mode also accepts new names.
            if (!IsSave && !Exists(fullPath))
                return;

            if (OnSave != null)
            {
                // Listeners receive the combined full path first and the raw typed name second.
                OnSave(fullPath, path);
            }
            else
            {
                Debug.LogWarning("File dialog was dismissed by user but no callback is registered to perform the action!");
            }
            
            ElraVex.UI.TA_ModalWindow.Hide();
        }

        private string GetFilePath()
        {
            return FileInputField.text;
        }
    }
}
