/*
 * Modal save prompt that turns a typed file name into a per-user path and passes it to registered
 * listeners. Start wires both buttons. Save builds the path under the persistent data folder, in a
 * subfolder named by the logged-in user's id. Save and Cancel then call their listeners and hide
 * the modal window.
 */
using ElraVex;
using ElraVex.UI;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class SaveDialog : MonoBehaviour {

    public Button SaveButton;
    public Button CancelButton;
    public InputField FileInputField;

    public Callback<string,string> OnSave;
    public Callback OnCancel;
    // Use this for initialization
    void Start () {
        CancelButton.onClick.AddListener(OnClickCancel);
        SaveButton.onClick.AddListener(OnClickSave);
    }

    /// <summary>
    /// Combining delegates means every registered listener runs, in registration order.
    /// </summary>
    public void AddOnSaveListener(Callback<string, string> listener) {
        if (OnSave != null)
        {
            OnSave += listener;
        }
        else {
            OnSave = listener;
        }
    }

    public void AddOnCancelListener(Callback listener) {
        if (OnCancel != null)
        {
            OnCancel += listener;
        }
        else {
            OnCancel = listener;
        }
    }

    public void OnClickSave() {
        var fileName = FileInputField.text;
        // An empty name returns without hiding, so the dialog stays open.
        if (string.IsNullOrEmpty(fileName))
        {
            return;
        }
        // For example, id 7 and name "a.json" give persistentDataPath/7/a.json.
        string fullPath = System.IO.Path.Combine(Application.persistentDataPath + "/"+ TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.CurLoginData.data.id, fileName);

        if (OnSave != null)
        {
            OnSave(fullPath,fileName);
        }
        else {
            Debug.LogWarning("File dialog was dismissed by user but no callback is registered to perform the action!");
        }
        TA_ModalWindow.Hide();
    }

    public void OnClickCancel() {
        if (OnCancel != null) {
            OnCancel();
        }
        TA_ModalWindow.Hide();
    }
}
