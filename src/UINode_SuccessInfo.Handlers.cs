using UnityEngine;

/// <summary>
/// Button handlers of the success screen.
/// </summary>
public partial class UINode_SuccessInfo
{
    /// <summary>
    /// Shows the four share-platform buttons, or hides them when they are shown.
    /// </summary>
    void OnClick_share()
    {
        bool show = !m_button_shareWxFriends.gameObject.activeSelf;
        m_button_shareWxFriends.gameObject.SetActive(show);
        m_button_shareWxSpace.gameObject.SetActive(show);
        m_button_shareQqFriends.gameObject.SetActive(show);
        m_button_shareQqSpace.gameObject.SetActive(show);
    }

    /// <summary>
    /// Back to the garage, like the result screen's Confirm: the main menu opens with its view
    /// reset, and this screen and the race HUD close. This screen has no EM_UINode value, so it
    /// hides itself as UIMgr.ShowUI would.
    /// </summary>
    void OnClick_confirm()
    {
        UIMgr.Instance.ShowUI(EM_UINode.emUI_MainMenu, true, true);
        gameObject.SetActive(false);
        CloseLogic(null);
        UIMgr.Instance.ShowUI(EM_UINode.emUI_GameInfo, false);
    }
}
