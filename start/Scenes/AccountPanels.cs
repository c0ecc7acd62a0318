using UnityEngine;

namespace Start
{
    /// <summary>
    /// ClientLoginManager with its login panel and logout/password panel, as Boot and the world map hold them.
    /// </summary>
    public static class AccountPanels
    {
        public static ClientLoginManager Build(SceneKit kit, GameObject canvas, bool firstSceneLogin)
        {
            ClientLoginManager accounts = kit.Root<ClientLoginManager>("ClientLoginManager");
            accounts.firstSceneLogin = firstSceneLogin;
            accounts.loginPanel = SceneKit.Child(canvas, "loginPanel", false, typeof(LoginPanel));
            accounts.logoutAndUppassword = SceneKit.Child(canvas, "logoutAndUppassword", false, typeof(LogoutAndUppassword));
            LogoutAndUppassword logout = accounts.logoutAndUppassword.GetComponent<LogoutAndUppassword>();
            logout.updatePasswordPanel = SceneKit.Child(accounts.logoutAndUppassword, "updatePasswordPanel", false, typeof(UpdatePasswordPanel));
            return accounts;
        }
    }
}
