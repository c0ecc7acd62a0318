/*
 * Drives a language dialog. CheckLanguageBtn disables the button for the current language, and
 * each button saves its language through TA_LocalizationManager and then hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using ElraVex;

public class TA_SwitchLanguage : MonoBehaviour {

    public Button ChineseBtn;
    public Button EnglishBtn;

    // Use this for initialization
    void Start()
    {

    }

    public void CloseLanguageDialog() {
        gameObject.SetActive(false);
    }

    //更新界面显示语言
    public void CheckLanguageBtn() {
        // Any language other than Chinese leaves the English button disabled.
        if (TA_LocalizationManager.Instance.curLang == TA_LocalizationManager.Chinese) {
            ChineseBtn.interactable = false;
            EnglishBtn.interactable = true;
        } else {
            EnglishBtn.interactable = false;
            ChineseBtn.interactable = true;
        }
    }
    public void OnChineseBtnClicked() {
        // The dialog closes right after saving and does not call CheckLanguageBtn itself.
        TA_LocalizationManager.Instance.SaveLocalLanguage(TA_LocalizationManager.Chinese);
        CloseLanguageDialog();
    }
    public void OnEnglishBtnClicked() {
        TA_LocalizationManager.Instance.SaveLocalLanguage(TA_LocalizationManager.English);
        CloseLanguageDialog();
    }

}
