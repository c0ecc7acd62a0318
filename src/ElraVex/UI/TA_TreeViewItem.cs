using UnityEngine;

namespace ElraVex.UI
{
    /// <summary>
    /// A row of the hierarchy tree view; ParentChangedEventArgs names the old and new parent rows.
    /// </summary>
    public class TA_TreeViewItem : MonoBehaviour
    {
    }
}
