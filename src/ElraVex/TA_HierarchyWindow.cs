// Runtime-editor layer of the project: the hierarchy window.
using System.Collections.Generic;
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// Window listing the scene's objects as rows under Content.
    /// </summary>
    public class TA_HierarchyWindow : TA_EditorWindow
    {
        public Transform Content;

        /// <summary>
        /// Removes every row.
        /// </summary>
        public void ClearItems()
        {
            if (Content == null)
            {
                return;
            }
            List<GameObject> rows = new List<GameObject>();
            foreach (Transform child in Content)
            {
                rows.Add(child.gameObject);
            }
            foreach (GameObject row in rows)
            {
                Destroy(row);
            }
        }
    }
}
