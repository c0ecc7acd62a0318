/*
 * Dialog with a confirm button; Hide deactivates the dialog's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class TA_ShortcutKeyDialog : MonoBehaviour
{
    public Button ConfirmBtn;

    public void Hide()
    {
       this.gameObject.SetActive(false);
    }
   
}
