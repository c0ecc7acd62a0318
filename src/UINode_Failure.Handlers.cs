using UnityEngine;

/// <summary>
/// Button handlers of the failure screen: all three leave it for the garage (the main menu),
/// like the result screen's Confirm; "performance assembly" then opens the parts tab and
/// "programming debugging" the code tab.
/// </summary>
public partial class UINode_Failure
{
    void OnClick_assembly()
    {
        OnClick_back();
        UINode_MainMenu menu = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;
        if (menu != null)
        {
            menu.m_UIButton_Change.onClick.Invoke();
        }
    }

    void OnClick_debugging()
    {
        OnClick_back();
        UINode_MainMenu menu = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;
        if (menu != null)
        {
            menu.m_UIButton_Code.onClick.Invoke();
        }
    }

    /// <summary>
    /// Opens the main menu with its view reset, then hides this screen and the race HUD. This
    /// screen has no EM_UINode value, so it hides itself as UIMgr.ShowUI would.
    /// </summary>
    void OnClick_back()
    {
        UIMgr.Instance.ShowUI(EM_UINode.emUI_MainMenu, true, true);
        gameObject.SetActive(false);
        CloseLogic(null);
        UIMgr.Instance.ShowUI(EM_UINode.emUI_GameInfo, false);
    }
}
