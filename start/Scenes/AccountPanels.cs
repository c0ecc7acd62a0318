using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// ClientLoginManager with its login panel (and the forgotten-password panel it opens), the
    /// logout/password panel, the change-password panel and the profile, as Boot and the world map
    /// hold them.
    /// </summary>
    public static class AccountPanels
    {
        /// <summary>Icon slots of the profile's icon picker (a fixed pool, as the screen holds).</summary>
        const int IconSlots = 12;

        public static ClientLoginManager Build(SceneKit kit, GameObject canvas, bool firstSceneLogin)
        {
            ClientLoginManager accounts = kit.Root<ClientLoginManager>("ClientLoginManager");
            accounts.firstSceneLogin = firstSceneLogin;
            Notify notify = SceneKit.Child<Notify>(canvas, "notify", false);

            accounts.loginPanel = SceneKit.Child(canvas, "loginPanel", false, typeof(LoginPanel));
            LoginPanel login = accounts.loginPanel.GetComponent<LoginPanel>();
            SceneKit.Set(login, "hideNotify", notify);
            login.usernameInputF = SceneKit.Child(accounts.loginPanel, "usernameInputF", true, typeof(Image), typeof(InputField)).GetComponent<InputField>();
            login.passwordInputF = Password(login, "passwordInputF");
            ForgetPassword(accounts.loginPanel, notify);

            accounts.logoutAndUppassword = SceneKit.Child(canvas, "logoutAndUppassword", false, typeof(LogoutAndUppassword));
            LogoutAndUppassword logout = accounts.logoutAndUppassword.GetComponent<LogoutAndUppassword>();
            SceneKit.Set(logout, "hideNotify", notify);
            logout.updatePasswordPanel = SceneKit.Child(canvas, "updatePasswordPanel", false, typeof(UpdatePasswordPanel));
            UpdatePasswordPanel update = logout.updatePasswordPanel.GetComponent<UpdatePasswordPanel>();
            SceneKit.Set(update, "hideNotify", notify);
            update.orignalPasswordInputF = Password(update, "orignalPasswordInputF");
            update.currentPasswordInputF = Password(update, "currentPasswordInputF");
            update.confirmPasswordInputF = Password(update, "confirmPasswordInputF");
            logout.userInfoPanel = UserInfo(canvas);
            return accounts;
        }

        /// <summary>
        /// The forgotten-password panel under the login panel: its button shows it and refreshes it,
        /// its cancel button hides it (inspector wiring).
        /// </summary>
        static void ForgetPassword(GameObject loginPanel, Notify notify)
        {
            GameObject panel = SceneKit.Child(loginPanel, "forgetPasswordPanel", false, typeof(ForgetPasswordPanel));
            ForgetPasswordPanel forget = panel.GetComponent<ForgetPasswordPanel>();
            forget.notify = notify;
            forget.newPasswordInputF = Password(forget, "newPasswordInputF");
            forget.confirmPasswordInputF = Password(forget, "confirmPasswordInputF");
            forget.cancelBtn = SceneKit.Child<Button>(panel, "cancelBtn");
            forget.cancelBtn.onClick.AddPersistentListener<bool>(panel.SetActive, false);
            Button open = SceneKit.Child<Button>(loginPanel, "forgetPasswordBtn");
            open.onClick.AddPersistentListener<bool>(panel.SetActive, true);
            open.onClick.AddPersistentListener(new UnityEngine.Events.UnityAction(forget.RefreshPanelData));
        }

        /// <summary>
        /// The profile screen, hidden until the user-info button fills it; its icon picker holds a
        /// pool of icon slots.
        /// </summary>
        static UINode_UserInfo UserInfo(GameObject canvas)
        {
            UINode_UserInfo info = SceneKit.Child<UINode_UserInfo>(canvas, "userInfoPanel", false);
            // Buttons that show their value in their label.
            info.m_ButtonHeadNum = LabelledButton(info.gameObject, "m_ButtonHeadNum");
            info.m_UIButton_Male = LabelledButton(info.gameObject, "m_UIButton_Male");
            info.m_Button_Country = LabelledButton(info.gameObject, "m_Button_Country");
            info.m_UIButton_Province = LabelledButton(info.gameObject, "m_UIButton_Province");
            info.m_UIButton_City = LabelledButton(info.gameObject, "m_UIButton_City");
            info.m_UIButton_School = LabelledButton(info.gameObject, "m_UIButton_School");
            // Active in the scene: the screen collects the icon slots when it wakes, then hides the picker.
            info.objPanelIcon = SceneKit.Child(info.gameObject, "objPanelIcon", true);
            info.m_Grid_Icon = SceneKit.Child<GridLayoutGroup>(info.objPanelIcon, "m_Grid_Icon");
            for (int i = 1; i <= IconSlots; i++)
            {
                GameObject slot = SceneKit.Child(info.m_Grid_Icon.gameObject, "icon" + i, true, typeof(RawImage), typeof(Button), typeof(UIItem_Icon));
                UIItem_Icon icon = slot.GetComponent<UIItem_Icon>();
                icon.m_ButtonSelf = slot.GetComponent<Button>();
                icon.m_UISprite_Icon = slot.GetComponent<RawImage>();
            }
            return info;
        }

        /// <summary>A password field (its text shown as stars).</summary>
        static InputField Password(Component owner, string name)
        {
            InputField field = SceneKit.Child(owner.gameObject, name, true, typeof(Image), typeof(InputField)).GetComponent<InputField>();
            field.inputType = InputField.InputType.Password;
            return field;
        }

        static Button LabelledButton(GameObject parent, string name)
        {
            Button button = SceneKit.Child(parent, name, true, typeof(Image), typeof(Button)).GetComponent<Button>();
            SceneKit.Child<Text>(button.gameObject, "Text");
            return button;
        }
    }
}
