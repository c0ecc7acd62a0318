/*
 * Runs the user profile panel. Awake sets labels, input limits and button listeners, and hides the
 * pooled option and icon slots; SetUserInfo then fills each field from server strings and disables
 * the controls, so the profile is shown read-only. The province, city and grade pickers share one
 * choose panel and one pool of UIItem_Option slots. Each picker fills the first slots from a
 * CTBLInfo table and hides the rest. Picking a head icon posts an update through httpDataHelper
 * when its instance exists, otherwise through BusinessAPI, and the callback closes the icon panel
 * and applies the returned icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ElraVex;
using System.Globalization;

public class UINode_UserInfo : UINode {
	public Text m_UILabel_Title;

	public Text m_UILabel_UserName;
	public InputField m_UIInput_UserName;
	public Button m_Button_Lock;
	public Image m_ImageLock;
	public Image m_ImageUnlock;
	/// <summary>
	/// Lock toggle state; it starts false, so Awake shows the unlock image and hides the lock
	/// image.
	/// </summary>
	private bool bLock = false;

	public Text m_UILabel_PhoneNum;
	public InputField m_UIInput_PhoneNum;
	public Button m_ButtonHeadNum;

	public Text m_UILabel_NickName;
	public InputField m_UIInput_NickName;

	public Text m_UILabel_Group;
	public InputField m_UIInput_Group;

	public Text m_UILabel_RealName;
	public InputField m_UIInput_RealName;

	public Text m_UILabel_Country;
	public Button m_Button_Country;

	public Text m_UILabel_Area;
	public Button m_UIButton_Province;
	public Text m_UILabel_Province;
	public Button m_UIButton_City;
	public Text m_UILabel_City;

	public Text m_UILabel_AreaHint;

	public Text m_UILabel_School;
	public Button m_UIButton_School;

	public Text m_UILabel_Grade;
	public Button m_UIButton_Grade;
	public Text m_UILabel_Choose;
	public Text m_UILabel_GradeHint;
	/// <summary>
	/// emP_Max means no province has been chosen yet; OnClick_City will not open while the field
	/// holds this value.
	/// </summary>
	private EM_Province m_emProvince = EM_Province.emP_Max;
	/// <summary>
	/// emG_Max means no grade has been chosen; only OnChooseGrade replaces it.
	/// </summary>
	private EM_Grade m_emGrade = EM_Grade.emG_Max;

	public Text m_UILabel_Birthday;
	public InputField m_UIInput_Birthday;
	public Text m_UILabel_BirthdayHint;

	public Text m_UILabel_Sexual;
	public Text m_TextSexualHint;
	public Button m_UIButton_Male;
	public Text m_UILabel_Male;
	public Image m_UISprite_Male;
	public Button m_UIButton_Female;
	public Text m_UILabel_Female;
	public Image m_UISprite_Female;
	private EM_Sexual m_emSexual;

	public Text m_UILabel_Password;
	public InputField m_UIInput_Password;
	public Button m_UIButton_ChangePassword;
	public Text m_UILabel_ChangePassword;

	public Button m_UIButton_Icon;
	public RawImage m_UISprite_Icon;
	private int iIconID = 0;
	public GameObject objPanelIcon;
	public GridLayoutGroup m_Grid_Icon;
	public Button m_ButtonCloseIcon;
	/// <summary>
	/// Icon slots collected once in Awake; their count caps how many head icons the icon panel can
	/// show.
	/// </summary>
	private List<UIItem_Icon> m_lstIcon = new List<UIItem_Icon>();

	public Button m_UIButton_Confirm;
	public Text m_UILabel_Confirm;
	public Button m_UIButton_Cancel;
	public Text m_UILabel_Cancel;

	public GameObject objPanelChoose;
	public Button m_ButtonCloseChoose;
	public GridLayoutGroup m_Grid_Option;
	public ScrollRect m_ViewOption;

	/// <summary>
	/// One pool of option slots shared by the province, city and grade pickers; each time a picker
	/// opens it rebinds the callback and data of the slots it shows.
	/// </summary>
	private List<UIItem_Option> m_lstOptions = new List<UIItem_Option>();

	/// <summary>
	/// Labels, listeners and the option and icon slots are set up once, when the screen first wakes.
	/// </summary>
	void Awake() {
		m_UILabel_Title.text = TA_LocalizationManager.Instance.GetString("KEY_USER_INFO");//个人资料
		m_UILabel_UserName.text = TA_LocalizationManager.Instance.GetString("KER_USER_NAME");//用户名
		// The username is capped at 8 characters and validated with Unity's e-mail address
		// character rules.
		m_UIInput_UserName.characterLimit = 8;
		m_UIInput_UserName.characterValidation = InputField.CharacterValidation.EmailAddress;
		m_Button_Lock.onClick.AddListener(OnClick_Lock);
		SetLockSprite(bLock);

		m_UILabel_PhoneNum.text = TA_LocalizationManager.Instance.GetString("KEY_PHONE_NUMBER");//手机号码
		// Integer validation accepts only digits and a leading minus sign.
		m_UIInput_PhoneNum.characterValidation = InputField.CharacterValidation.Integer;

		m_UILabel_NickName.text = TA_LocalizationManager.Instance.GetString("KEY_NICK_NAME");//昵称
		m_UIInput_NickName.characterLimit = 12;

		m_UILabel_RealName.text = TA_LocalizationManager.Instance.GetString("KEY_REAL_NAME");//真实姓名

		m_UILabel_Area.text = TA_LocalizationManager.Instance.GetString("KEY_MY_AREA");//所在地区
		m_Button_Country.onClick.AddListener(OnClick_Country);
		m_UIButton_Province.onClick.AddListener(OnClick_Province);
		m_UIButton_City.onClick.AddListener(OnClick_City);
		m_UILabel_AreaHint.text = CommonDefine.GetText(10009);//选择

		m_UIButton_School.onClick.AddListener(OnClick_School);

		m_UILabel_Grade.text = TA_LocalizationManager.Instance.GetString("KEY_MY_GRADE");//所在年级
		m_UILabel_GradeHint.text = CommonDefine.GetText(10009);//选择
		m_UIButton_Grade.onClick.AddListener(OnClick_Grade);

		m_UILabel_Group.text = TA_LocalizationManager.Instance.GetString("KEY_MY_GROUP");//所在组别

		m_UILabel_BirthdayHint.text = CommonDefine.GetText(10009);//选择
		m_UILabel_Birthday.text = TA_LocalizationManager.Instance.GetString("KEY_BIRTHDAY");//生日

		m_UILabel_Sexual.text = TA_LocalizationManager.Instance.GetString("KEY_SEX");//性别
		m_TextSexualHint.text = CommonDefine.GetText(10009);//选择
		m_UIButton_Male.onClick.AddListener(OnClick_Male);
		m_UIButton_Female.onClick.AddListener(OnClick_Female);
		m_UILabel_Female.text = CommonDefine.GetText(10015);//女
			
		m_UILabel_Password.text = CommonDefine.GetText(10016);//密码
		m_UIInput_Password.inputType = InputField.InputType.Password;
		m_UIButton_ChangePassword.onClick.AddListener(OnClick_ChangePassword);
		m_UILabel_ChangePassword.text = CommonDefine.GetText(10017);//修改密码

		m_UIButton_Icon.onClick.AddListener(OnClick_Icon);

		m_UIButton_Confirm.onClick.AddListener(OnClick_Confirm);
		m_UILabel_Confirm.text = TA_LocalizationManager.Instance.GetString("KEY_OK");//确认
		m_UIButton_Cancel.onClick.AddListener(OnClick_Cancel);
		m_UILabel_Cancel.text = TA_LocalizationManager.Instance.GetString("KEY_CANCEL");//取消

		// GetComponentsInChildren skips inactive children by default, so only slots that are
		// active under the grid at Awake enter the pool.
		m_lstOptions.AddRange(m_Grid_Option.GetComponentsInChildren<UIItem_Option>());
		for (int i = 0; i < m_lstOptions.Count; i++) {
			m_lstOptions[i].gameObject.SetActive(false);
		}
		m_ButtonCloseChoose.onClick.AddListener(OnClick_ClosePanelChoose);
		objPanelChoose.SetActive(false);

		m_lstIcon.AddRange(m_Grid_Icon.GetComponentsInChildren<UIItem_Icon>());
		for (int i = 0; i < m_lstIcon.Count; i++) {
			m_lstIcon[i].gameObject.SetActive(false);
		}
		m_ButtonCloseIcon.onClick.AddListener(OnClick_ClosePanelIcon);
		objPanelIcon.SetActive(false);

		// The sex toggle starts at male.
		SetSexual(EM_Sexual.emS_Male);
	}

	public override void OpenLogic(System.Object objData) {
		base.OpenLogic(objData);
		

	}

	public override void CloseLogic(System.Object objData) {
		base.CloseLogic(objData);
	}

	void Update() {

	}

	private void OnClick_Lock() {
		// Each click flips the state, and the two images are swapped to match it.
		bLock = !bLock;
		SetLockSprite(bLock);
	}

	private void SetLockSprite(bool bShow) {
		m_ImageLock.gameObject.SetActive(bShow);
		m_ImageUnlock.gameObject.SetActive(!bShow);
	}

	private void OnClick_Country() {

	}

	private void OnClick_Province() {
		objPanelChoose.SetActive(true);
		// Slot i shows province i, and spare slots are hidden. For example, 10 slots and 6
		// provinces show slots 0 to 5 and hide 6 to 9; with fewer slots than provinces, the later
		// provinces get no slot.
		for (int i = 0; i < m_lstOptions.Count; i++) {
			if (i < CTBLInfo.Inst.m_lstProvince.Count) {
				m_lstOptions[i].gameObject.SetActive(true);
				m_lstOptions[i].SetData(OnChooseProvince, CTBLInfo.Inst.m_lstProvince[i]);
			} else {
				m_lstOptions[i].gameObject.SetActive(false);
			}
		}
		// A value of 1 scrolls the list to the top, because the shared view may still be scrolled
		// from an earlier picker.
		m_ViewOption.verticalNormalizedPosition = 1;
	}

	private void OnChooseProvince(System.Object _objData) {
		CTBLInfo.CProvinceCity pProvince = _objData as CTBLInfo.CProvinceCity;
		if (pProvince == null) {
			Debug.LogError(string.Empty);
			return;
		}
		m_UILabel_Province.text = pProvince.strProvinceName;
		// The city label is reset only when a different province is picked, so picking the same
		// province again keeps the chosen city.
		if (m_emProvince != pProvince.emProvince) {
			m_UILabel_City.text = CommonDefine.GetText(10008);////请选择城市
		}
		// The assignment must come after the comparison above, or the change would never be
		// detected.
		m_emProvince = pProvince.emProvince;

		objPanelChoose.SetActive(false);
	}

	private void OnClick_City() {
		if (m_emProvince == EM_Province.emP_Max) {
			Debug.Log("Choose Province first!");
			return;
		}
		objPanelChoose.SetActive(true);
		// Cities come from the table entry for the stored province enum, which is why a province
		// must be chosen first.
		List<string> lstCity = CTBLInfo.Inst.GetProvince(m_emProvince);
		for (int i = 0; i < m_lstOptions.Count; i++) {
			if (i < lstCity.Count) {
				m_lstOptions[i].gameObject.SetActive(true);
				m_lstOptions[i].SetData(OnChooseCity, lstCity[i]);
			} else {
				m_lstOptions[i].gameObject.SetActive(false);
			}
		}
		m_ViewOption.verticalNormalizedPosition = 1;
	}

	private void OnChooseCity(System.Object _objData) {
		// City data arrives as a plain string, and only the label keeps it; no field stores the
		// chosen city.
		string strCityName = (string)_objData;
		m_UILabel_City.text = strCityName;

		objPanelChoose.SetActive(false);
	}

	private void OnClick_School() {

	}

	private void OnClick_Grade() {
		objPanelChoose.SetActive(true);
		for (int i = 0; i < m_lstOptions.Count; i++) {
			if (i < CTBLInfo.Inst.m_lstGrade.Count) {
				m_lstOptions[i].gameObject.SetActive(true);
				m_lstOptions[i].SetData(OnChooseGrade, CTBLInfo.Inst.m_lstGrade[i]);
			} else {
				m_lstOptions[i].gameObject.SetActive(false);
			}
		}
		m_ViewOption.verticalNormalizedPosition = 1;
	}

	private void OnChooseGrade(System.Object _objData) {
		CTBLInfo.CGrade pGrade = _objData as CTBLInfo.CGrade;
		if (pGrade == null) {
			Debug.LogError(string.Empty);
			return;
		}
		m_UILabel_Choose.text = pGrade.strGrade;
		// The enum is stored next to the displayed text so the choice can be read later without
		// parsing the label.
		m_emGrade = pGrade.emGrade;

		objPanelChoose.SetActive(false);
	}

	private void OnClick_ClosePanelChoose() {
		objPanelChoose.SetActive(false);
	}

	private void OnClick_Male() {
		SetSexual(EM_Sexual.emS_Male);
	}

	private void OnClick_Female() {
		SetSexual(EM_Sexual.emS_Female);
	}

	private void SetSexual(EM_Sexual emSex) {
		m_emSexual = emSex;
		m_UISprite_Male.gameObject.SetActive(emSex == EM_Sexual.emS_Male);
		m_UISprite_Female.gameObject.SetActive(emSex == EM_Sexual.emS_Female);
	}

	private void OnClick_ChangePassword() {
		Debug.Log("Change Password");
		// When no helper instance exists, the click only logs.
		if (httpDataHelper.instance != null) {
			httpDataHelper.instance.get_personalInterface();
		}
	}

	private void OnClick_Icon() {
		objPanelIcon.SetActive(true);
		for (int i = 0; i < m_lstIcon.Count; i++) {
			if (i < CTBLInfo.Inst.m_lstHeadIcon.Count) {
				m_lstIcon[i].gameObject.SetActive(true);
				// Each icon slot is also passed itself, so OnChooseIcon receives the slot that was
				// clicked.
				m_lstIcon[i].SetData(OnChooseIcon, CTBLInfo.Inst.m_lstHeadIcon[i], m_lstIcon[i]);
			} else {
				m_lstIcon[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary> 设置头像 </summary>
	private void OnChooseIcon(System.Object _objData, UIItem_Icon pTarget) {
		CTBLInfo.CHeadIcon pHeadIcon = _objData as CTBLInfo.CHeadIcon;
		if (pHeadIcon == null) {
			Debug.LogError(string.Empty);
			return;
		}
		// With a helper instance, the current password field text is sent with the icon name;
		// otherwise BusinessAPI sends only the icon name. Both routes report back through
		// CallBack_UpdateUserInfo.
		if (httpDataHelper.instance != null) {
			httpDataHelper.instance.Post_UpdateUserInfo(m_UIInput_Password.text, pHeadIcon.strIconName, CallBack_UpdateUserInfo);
		} else {
			BusinessAPI.Post_UpdateUserInfo(pHeadIcon.strIconName, CallBack_UpdateUserInfo);
		}
	}

	/// <summary>
	/// The string returned by the update is passed to SetIcon as the icon name or URL, after the
	/// icon panel is closed.
	/// </summary>
	private void CallBack_UpdateUserInfo(string strUrl) {
		objPanelIcon.SetActive(false);
		SetIcon(strUrl);
		Debug.Log("OK! Update Success!");
	}

	private void OnClick_ClosePanelIcon() {
		objPanelIcon.SetActive(false);
	}

	private void OnClick_Confirm() {
		Debug.Log("Confirm");
	}

	private void OnClick_Cancel() {
		// On the world map (no helper instance) the panel just closes.
		if (httpDataHelper.instance != null) {
			httpDataHelper.instance.Get_headInterface();
		} else {
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the profile from server strings and disables each control, which makes the panel a
	/// read-only view. Most strings pass through CommonDefine.CheckStrings by reference before they
	/// are shown. The method ends by applying the icon and requesting a reload of the head icon
	/// table that the icon picker reads.
	/// </summary>
	public void SetUserInfo(string strID, string strUsername, string strPassword, string strHeadNum, string strPhoneNum, string strRealName, string strNickname, string strSex, string strCountry, string strProvince, string strCity, string strGroup, string strBirthday, string strIconUrl, string strSchool) {
		// 用户名
		CommonDefine.CheckStrings(ref strUsername);
		m_UIInput_UserName.text = strUsername;
		m_UIInput_UserName.enabled = false;
		// 密码
		m_UIInput_Password.text = strPassword;
		m_UIInput_Password.contentType = InputField.ContentType.Password;
		// 编号
		CommonDefine.CheckStrings(ref strHeadNum);
		m_ButtonHeadNum.GetComponentInChildren<Text>().text = strHeadNum;
		m_ButtonHeadNum.enabled = false;
		// 手机
		CommonDefine.CheckStrings(ref strPhoneNum);
		m_UIInput_PhoneNum.text = strPhoneNum;
		m_UIInput_PhoneNum.enabled = false;
		// 真实姓名
		CommonDefine.CheckStrings(ref strRealName);
		m_UIInput_RealName.text = strRealName;
		m_UIInput_RealName.enabled = false;
		// 昵称
		CommonDefine.CheckStrings(ref strNickname);
		m_UIInput_NickName.text = strNickname;
		m_UIInput_NickName.enabled = false;
		// 性别
		if (!string.IsNullOrEmpty(strSex)) {
			// int.Parse throws on a non-numeric value. A value of 0 shows the KEY_FAMALE text and
			// any other number shows KEY_MALE, both on the male button's label.
			int iSex = int.Parse(strSex);
			m_UIButton_Male.GetComponentInChildren<Text>().text = iSex == 0 ? TA_LocalizationManager.Instance.GetString("KEY_FAMALE") : TA_LocalizationManager.Instance.GetString("KEY_MALE"); 	// 0 女 1 男
		}
		m_UIButton_Male.enabled = false;
		// 生日
		CommonDefine.CheckStrings(ref strBirthday);
		m_UIInput_Birthday.text = strBirthday;
		DateTime time;  
		IFormatProvider ifp = new CultureInfo("zh-CN", true);  
		// Only an exact yyyyMMdd string is rewritten as yyyy-MM-dd; any other value keeps the
		// checked raw text set just above.
		if (DateTime.TryParseExact(strBirthday, "yyyyMMdd", ifp,DateTimeStyles.None, out time)) {  
			// 转成指定格式  
			m_UIInput_Birthday.text = time.ToString("yyyy-MM-dd");  
		}  
		m_UIInput_Birthday.enabled = false;
		// 组别
		CommonDefine.CheckStrings(ref strGroup);
		m_UIInput_Group.text = strGroup;
		// Any group value other than "-" becomes a localization key suffix, so group 2 looks up
		// KEY_GROUP_2.
		if (strGroup != "-") {
			m_UIInput_Group.text = TA_LocalizationManager.Instance.GetString("KEY_GROUP_" + strGroup);//所在组别;
		}
		m_UIInput_Group.enabled = false;
		// 地区
		CommonDefine.CheckStrings(ref strCountry);
		m_Button_Country.GetComponentInChildren<Text>().text = strCountry;
		CommonDefine.CheckStrings(ref strProvince);
		m_UIButton_Province.GetComponentInChildren<Text>().text = strProvince;
		CommonDefine.CheckStrings(ref strCity);
		m_UIButton_City.GetComponentInChildren<Text>().text = strCity;
		// The area buttons are disabled after their labels are set, so the location cannot be
		// picked again from this view.
		m_Button_Country.enabled = false;
		m_UIButton_Province.enabled = false;
		m_UIButton_City.enabled = false;
		// 学校
		CommonDefine.CheckStrings(ref strSchool);
		m_UIButton_School.GetComponentInChildren<Text>().text = strSchool;
		m_UIButton_School.enabled = false;
		// 修改
		m_UIButton_Grade.enabled = false;

		SetIcon(strIconUrl);

		// 加载数据
		CTBLInfo.Inst.m_lstHeadIcon.Clear();
		// The head icon list is emptied just before this request, and LoadHeadIconData is passed
		// as the handler for the TBL/HeadIcon table.
		CTBLInfo.Inst.LoadTBL("TBL/HeadIcon", CTBLInfo.Inst.LoadHeadIconData);
	}

	/// <summary>
	/// Maps group numbers 1 to 4 to text ids 6492001 to 6492004. Any other number gives an empty
	/// string, as does a null or empty input; a non-numeric value makes int.Parse throw.
	/// </summary>
	private string GetGrade(string strGroup) {
		if (string.IsNullOrEmpty(strGroup)) {
			return string.Empty;
		}
		int iGroup = int.Parse(strGroup);
		string strGrade = string.Empty;
		switch (iGroup) {
		case 1:
			strGrade = CommonDefine.GetText(6492001);//小学
			break;
		case 2:
			strGrade = CommonDefine.GetText(6492002);//初中
			break;
		case 3:
			strGrade = CommonDefine.GetText(6492003);//高中
			break;
		case 4:
			strGrade = CommonDefine.GetText(6492004);//听课
			break;
		default:
			break;
		}
		return strGrade;
	}

	private void SetIcon(string strName) {
		// 执行期获取, 必须写在其他类中, 不然UINode_UserInfo.cs 脚本会发生错误.
		if (UIMgr.Instance != null) {
			// If GetUI does not return a UINode_GradeMenu, the cast yields null and the call below
			// throws; the catch logs the exception and skips the CGameMgr call.
			UINode_GradeMenu pGradeUI = UIMgr.Instance.GetUI(EM_UINode.emUI_GradeMenu) as UINode_GradeMenu;
			try {
				pGradeUI.SetHeadIcon(strName);
				CGameMgr.Instance.SetHeadIcon(strName, m_UISprite_Icon);
			} catch (Exception ex) {
				Debug.Log(ex);
			}
		} else {
			// Without UIMgr, ClientLoginManager sets the icon on m_UISprite_Icon, with null passed
			// as its third argument.
			TA_MonoBehaviourSingleton<ClientLoginManager>.Instance.SetHeadIcon(strName, m_UISprite_Icon, null);
		}
	}

	/// <summary>
	/// Only the password field text changes; the other fields keep what SetUserInfo set.
	/// </summary>
	public void ChangePassword(string strPassword) {
		m_UIInput_Password.text = strPassword;
	}
}
