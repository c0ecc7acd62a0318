using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace ElraVex.UI
{
    /// <summary>
    /// One row of the file dialog: shows the last part of its path and hands the full path to the
    /// dialog's callback when clicked.
    /// </summary>
    public class TA_SaveDialogButton : MonoBehaviour
    {
        public Button RowButton;
        public Text Label;
        /// <summary>
        /// The row's folder or file icon; project rows (folders that hold a project file) show none.
        /// </summary>
        public GameObject Icon;

        Action<string> m_callback;
        string m_path;

        public void SetDelegateAndPath(Action<string> callback, string path, bool showIcon)
        {
            m_callback = callback;
            m_path = path;

            if (Label == null)
            {
                Label = GetComponentInChildren<Text>();
            }
            if (Label != null)
            {
                // A drive root such as "C:\" has no last part, so it shows whole.
                string name = Path.GetFileName(path.TrimEnd('/', '\\'));
                Label.text = string.IsNullOrEmpty(name) ? path : name;
                // The row is named after what it shows, so it can be picked by name.
                gameObject.name = Label.text;
            }
            if (Icon != null)
            {
                Icon.SetActive(showIcon);
            }
            if (RowButton == null)
            {
                RowButton = GetComponent<Button>();
            }
            if (RowButton != null)
            {
                RowButton.onClick.RemoveListener(OnClicked);
                RowButton.onClick.AddListener(OnClicked);
            }
        }

        void OnClicked()
        {
            if (m_callback != null)
            {
                m_callback(m_path);
            }
        }
    }
}
