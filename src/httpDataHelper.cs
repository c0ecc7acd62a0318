/*
 * Talks to a game backend over HTTP and turns its JSON replies into UI and game-state updates. The
 * nested classes are Newtonsoft.Json targets whose property names match the reply keys. Each reply
 * carries its status string in `s`. Each public method builds a new HttpClient that shares
 * TA_ProjectManager.Instance.curCookieContainer, so the requests carry the session cookies. It
 * sends a GET or a form POST to baseUrl plus a path. In the callback it decodes the bytes,
 * deserializes them and passes `s` to CheckSuccess before handing fields to UIMgr nodes or
 * CGameMgr. CheckSuccess reports every status other than "200", and for "801" or "802" it sends
 * the player back to the Boot scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using CI.HttpClient;
using Newtonsoft.Json;
using UIWidgets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class httpDataHelper : MonoBehaviour
{
	/// <summary>
	/// Rank index reply: `s` is the status and data.list holds one userInfo per row. Every score
	/// and order field is a string, so any arithmetic needs parsing first.
	/// </summary>
	public class list1
	{
		public string s
		{
			get;
			set;
		}

		public list2 data
		{
			get;
			set;
		}
	}

	public class list2
	{
		public userInfo[] list
		{
			get;
			set;
		}
	}

	public class userInfo
	{
		public string id
		{
			get;
			set;
		}

		public string real_name
		{
			get;
			set;
		}

		public string car_result
		{
			get;
			set;
		}

		public string car_order
		{
			get;
			set;
		}

		public string code_score
		{
			get;
			set;
		}

		public string qa_score
		{
			get;
			set;
		}

		public string total_score
		{
			get;
			set;
		}

		public string total_order
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Home reply. Get_headInterface reads its four sections: info, carMatch, problemMatch and
	/// matchSchedule.
	/// </summary>
	public class headInfo
	{
		public string s
		{
			get;
			set;
		}

		public headData data
		{
			get;
			set;
		}
	}

	public class headData
	{
		public data1 info
		{
			get;
			set;
		}

		public data2 carMatch
		{
			get;
			set;
		}

		public data3 problemMatch
		{
			get;
			set;
		}

		/// <summary>
		/// Passed whole to setProcessText; no entries are read here.
		/// </summary>
		public data4[] matchSchedule
		{
			get;
			set;
		}
	}

	public class data1
	{
		public string totalScores
		{
			get;
			set;
		}

		public string worldOrder
		{
			get;
			set;
		}

		public string countryOrder
		{
			get;
			set;
		}
	}

	public class data2
	{
		public string over
		{
			get;
			set;
		}

		public string bestResult
		{
			get;
			set;
		}

		public string carOrder
		{
			get;
			set;
		}

		public string carScores
		{
			get;
			set;
		}
	}

	public class data3
	{
		public string hasPlay
		{
			get;
			set;
		}

		public string hasAnswerNum
		{
			get;
			set;
		}

		public string correctAnswerNum
		{
			get;
			set;
		}

		public string totalScores
		{
			get;
			set;
		}
	}

	public class data4
	{
		public string time
		{
			get;
			set;
		}

		public string title
		{
			get;
			set;
		}

		public string status
		{
			get;
			set;
		}

		public string statusDesc
		{
			get;
			set;
		}
	}

	/// <summary>
	/// News reply; data.news is joined into one string by GetMatchNews.
	/// </summary>
	public class headInfo2
	{
		public string s
		{
			get;
			set;
		}

		public headInfoNews data
		{
			get;
			set;
		}
	}

	public class headInfoNews
	{
		public string[] news
		{
			get;
			set;
		}
	}

	public class personalUserInfo
	{
		public string s
		{
			get;
			set;
		}

		public puserList1 data
		{
			get;
			set;
		}
	}

	public class puserList1
	{
		public string id
		{
			get;
			set;
		}

		public string username
		{
			get;
			set;
		}

		public string mobile
		{
			get;
			set;
		}

		public string industry
		{
			get;
			set;
		}

		public string category
		{
			get;
			set;
		}

		public string school_id
		{
			get;
			set;
		}

		public string type
		{
			get;
			set;
		}

		public string name
		{
			get;
			set;
		}

		public string grade
		{
			get;
			set;
		}

		public string sex
		{
			get;
			set;
		}

		/// <summary>
		/// The JSON key "class" is mapped to Class because `class` is a C# keyword and cannot be a
		/// property name.
		/// </summary>
		[JsonProperty("class")]
		public string Class
		{
			get;
			set;
		}

		public string contact
		{
			get;
			set;
		}

		public string number
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Group rank reply. Only `s` and data.list reach the UI; msg is not read here.
	/// </summary>
	public class groupRank
	{
		public string s
		{
			get;
			set;
		}

		public plistGroup data
		{
			get;
			set;
		}

		public string msg
		{
			get;
			set;
		}
	}

	public class plistGroup
	{
		public plist1Group[] list
		{
			get;
			set;
		}

		public string group_name
		{
			get;
			set;
		}
	}

	public class plist1Group
	{
		public string id
		{
			get;
			set;
		}

		public string name
		{
			get;
			set;
		}

		public string nickname
		{
			get;
			set;
		}

		public string avater
		{
			get;
			set;
		}

		public string total_order
		{
			get;
			set;
		}

		public string total_scores
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Game-over reply; its six data fields go to the result screen.
	/// </summary>
	public class clientInfo
	{
		public string s
		{
			get;
			set;
		}

		public clientList data
		{
			get;
			set;
		}
	}

	public class clientList
	{
		public string over
		{
			get;
			set;
		}

		public string overRate
		{
			get;
			set;
		}

		public string bestResult
		{
			get;
			set;
		}

		public string result
		{
			get;
			set;
		}

		public string carScores
		{
			get;
			set;
		}

		public string share_url
		{
			get;
			set;
		}
	}

	public class m_Info_Personal
	{
		public string s
		{
			get;
			set;
		}

		public infoPerson_list data
		{
			get;
			set;
		}
	}

	public class infoPerson_list
	{
		public string id
		{
			get;
			set;
		}

		public string username
		{
			get;
			set;
		}

		public string password
		{
			get;
			set;
		}

		public string area_code
		{
			get;
			set;
		}

		public string mobile
		{
			get;
			set;
		}

		public string name
		{
			get;
			set;
		}

		public string sex
		{
			get;
			set;
		}

		public string country
		{
			get;
			set;
		}

		public string province
		{
			get;
			set;
		}

		public string city
		{
			get;
			set;
		}

		public string group
		{
			get;
			set;
		}

		public string birthday
		{
			get;
			set;
		}

		public string avater
		{
			get;
			set;
		}

		public string school_cn
		{
			get;
			set;
		}

		public string nickname
		{
			get;
			set;
		}
	}

	/// <summary>
	/// isFirst is later fed to bool.Parse. It must therefore be "true" or "false" in any letter
	/// case, or parsing throws a FormatException.
	/// </summary>
	public class if_hasJoined
	{
		public string s
		{
			get;
			set;
		}

		public if_hasList data
		{
			get;
			set;
		}
	}

	public class if_hasList
	{
		public string isFirst
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Status-only reply; only `s` is checked.
	/// </summary>
	public class if_updataNew
	{
		public string s
		{
			get;
			set;
		}

		public string msg
		{
			get;
			set;
		}
	}

	public class UpdateUserInfo
	{
		public string s
		{
			get;
			set;
		}

		public string msg
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Set in Awake so other code can reach this component statically.
	/// </summary>
	public static httpDataHelper instance;

	private CookieCollection c;

	private CookieContainer cookies;

	/// <summary>
	/// Used by CheckSuccess to show status messages, so it must be assigned before any non-"200"
	/// reply arrives.
	/// </summary>
	public Notify notify;

	/// <summary>
	/// Starts false and is set true only by a successful get_cookies reply; it gates OpenScnen.
	/// </summary>
	private bool bLogin;

	private string baseUrl = "http://testing.world-api.example";

	/// <summary>
	/// Writes a text dump of the rank rows into tex. The dump starts with "\n"; each field ends
	/// with ";\t" and each row ends with "\n". For two rows the result is "\n" + row1 + "\n" + row2
	/// + "\n".
	/// </summary>
	public void Get_rankInterface(Text tex)
	{
		HttpClient httpClient = new HttpClient();
		httpClient.Cookies = TA_ProjectManager.Instance.curCookieContainer;
		httpClient.GetByteArray(new Uri(baseUrl + "/game/rank/index_json"), HttpCompletionOption.AllResponseContent, delegate(HttpResponseMessage<byte[]> r)
		{
			// Each callback in this class decodes the body with Encoding.Default, the platform's
			// default encoding.
			string s = System.Text.Encoding.Default.GetString(r.Data);
			Debug.Log(s);
			list1 listInfo = JsonConvert.DeserializeObject<list1>(s);
			// A non-"200" status has already been reported by CheckSuccess, so returning early
			// leaves tex unchanged.
			if (listInfo == null || !CheckSuccess(listInfo.s))
			{
				return;
			}
			list2 data = listInfo.data;
			userInfo[] list = data.list;
			string text = "\n";
			foreach (userInfo userInfo in list)
			{
				text = text + "id:   " + userInfo.id + ";\t";
				text = text + "real_name:    " + userInfo.real_name + ";\t";
				text = text + "car_result:    " + userInfo.car_result + ";\t";
				text = text + "car_order:    " + userInfo.car_order + ";\t";
				text = text + "code_score:    " + userInfo.code_score + ";\t";
				text = text + "qa_score:    " + userInfo.qa_score + ";\t";
				text = text + "total_score:    " + userInfo.total_score + ";\t";
				text = text + "total_order:    " + userInfo.total_order + ";\t";
				text += "\n";
			}
			Debug.Log(text);
			tex.text = text;
		});
	}

	/// <summary>
	/// Fills the grade menu from the three home sections and the schedule, then starts the news
	/// request. It then shows the grade menu and hides the main menu and user info. The news reply
	/// arrives later through its own callback.
	/// </summary>
	public void Get_headInterface()
	{
		HttpClient httpClient = new HttpClient();
		httpClient.Cookies = TA_ProjectManager.Instance.curCookieContainer;
		httpClient.GetByteArray(new Uri(baseUrl + "/game/match/home_json" + CommonDefine.GetLanguageQuery()), HttpCompletionOption.AllResponseContent, delegate(HttpResponseMessage<byte[]> r)
		{
			Debug.Log(baseUrl + "/game/match/home_json" + CommonDefine.GetLanguageQuery());
			string s = System.Text.Encoding.Default.GetString(r.Data);
			Debug.Log(s);
			headInfo headInfo = JsonConvert.DeserializeObject<headInfo>(s);
			if (headInfo == null || !CheckSuccess(headInfo.s))
			{
				return;
			}
			if (headInfo == null)
			{
				return;
			}
			if (headInfo.data == null)
			{
				return;
			}
			data1 data = headInfo.data.info;
			data2 data2 = headInfo.data.carMatch;
			data3 data3 = headInfo.data.problemMatch;
			data4[] matchSchedule = headInfo.data.matchSchedule;
			UINode_GradeMenu uINode_GradeMenu = UIMgr.Instance.GetUI(EM_UINode.emUI_GradeMenu) as UINode_GradeMenu;
			// The first two arguments are passed as null; only the three info values come from the
			// reply.
			uINode_GradeMenu.setUserInfo(null, null, data.totalScores, data.worldOrder, data.countryOrder);
			uINode_GradeMenu.setCityRace(null, data2.over, data2.bestResult, data2.carOrder, data2.carScores);
			uINode_GradeMenu.setHeadKing(null, data3.hasPlay, data3.hasAnswerNum, data3.correctAnswerNum, data3.totalScores);
			uINode_GradeMenu.setProcessText(matchSchedule);
			GetMatchNews();
			UIMgr.Instance.ShowUI(EM_UINode.emUI_GradeMenu, true);
			UIMgr.Instance.ShowUI(EM_UINode.emUI_MainMenu, false);
			UIMgr.Instance.ShowUI(EM_UINode.emUI_UserInfo, false);
		});
	}

	/// <summary>
	/// Joins the news items and sends the same text to both the grade menu and the game info node.
	/// </summary>
	public void GetMatchNews()
	{
		HttpClient httpClient = new HttpClient();
		httpClient.Cookies = TA_ProjectManager.Instance.curCookieContainer;
		string languageQuery = CommonDefine.GetLanguageQuery();
		httpClient.GetByteArray(new Uri(baseUrl + "/game/match/news_json" + languageQuery), HttpCompletionOption.AllResponseContent, delegate(HttpResponseMessage<byte[]> k)
		{
			if (k == null)
			{
				return;
			}
			string s = System.Text.Encoding.Default.GetString(k.Data);
			Debug.Log(s);
			headInfo2 headInfo = JsonConvert.DeserializeObject<headInfo2>(s);
			if (headInfo == null || !CheckSuccess(headInfo.s) || headInfo.data == null || headInfo.data.news == null)
			{
				return;
			}
			string text = null;
			for (int j = 0; j < headInfo.data.news.Length; j++)
			{
				// A newline goes between items but not after the last. ["a","b","c"] gives
				// "a\nb\nc", and an empty array leaves text null.
				text = ((j >= headInfo.data.news.Length - 1) ? (text + headInfo.data.news[j]) : (text + headInfo.data.news[j] + "\n"));
			}
			UINode_GradeMenu uINode_GradeMenu = UIMgr.Instance.GetUI(EM_UINode.emUI_GradeMenu) as UINode_GradeMenu;
			uINode_GradeMenu.setHeadInfoNews(text);
			UINode_GameInfo uINode_GameInfo = UIMgr.Instance.GetUI(EM_UINode.emUI_GameInfo) as UINode_GameInfo;
			uINode_GameInfo.setHeadInfoNews(text);
		});
	}

	/// <summary>
	/// Calls checkLogin with the shared cookies. On success it only clears the user info node's
	/// password through ChangePassword; the rest of the reply is not used.
	/// </summary>
	public void get_personalInterface()
	{
		HttpClient httpClient = new HttpClient();
		httpClient.Cookies = TA_ProjectManager.Instance.curCookieContainer;
		httpClient.GetByteArray(new Uri(baseUrl + "/client/login/checkLogin.json"), HttpCompletionOption.AllResponseContent, delegate(HttpResponseMessage<byte[]> r)
		{
			string s = System.Text.Encoding.Default.GetString(r.Data);
			Debug.Log(s);
			personalUserInfo personalUserInfo = JsonConvert.DeserializeObject<personalUserInfo>(s);
			if (CheckSuccess(personalUserInfo.s))
			{
				UINode_UserInfo uINode_UserInfo = UIMgr.Instance.GetUI(EM_UINode.emUI_UserInfo) as UINode_UserInfo;
				uINode_UserInfo.ChangePassword(string.Empty);
			}
		});
	}

	/// <summary>
	/// Posts `group` with an empty value. On success the rank rows go to the grade menu; nothing is
	/// updated when data is null.
	/// </summary>
	public void Post_GroupRank()
	{
		HttpClient httpClient = new HttpClient();
		httpClient.Cookies = TA_ProjectManager.Instance.curCookieContainer;
		FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>
		{
			{ "group", string.Empty }
		});
		httpClient.Post(new Uri(baseUrl + "/game/match/rank_json"), content, HttpCompletionOption.AllResponseContent, delegate(HttpResponseMessage<byte[]> r)
		{
			if (r == null)
			{
				return;
			}
			string s = System.Text.Encoding.Default.GetString(r.Data);
			Debug.Log(s);
			groupRank groupRank = JsonConvert.DeserializeObject<groupRank>(s);
			if (!CheckSuccess(groupRank.s))
			{
				return;
			}
			plistGroup data = groupRank.data;
			if (data != null)
			{
				string group_name = data.group_name;
				int num = data.list.Length;
				UINode_GradeMenu uINode_GradeMenu = UIMgr.Instance.GetUI(EM_UINode.emUI_GradeMenu) as UINode_GradeMenu;
				uINode_GradeMenu.setRankList(data.list);
			}
		});
	}

	/// <summary>
	/// Reports a finished run. For iTime 12345, bWin true and dis 3.5 the form is costMillisecond
	/// "12345", isSuccess "1" and distance "3.5". A loss sends isSuccess "0". dis.ToString() uses
	/// the current culture's number format.
	/// </summary>
	public void Post_GameOver(int iTime, bool bWin, double dis)
	{
		HttpClient httpClient = new HttpClient();
		httpClient.Cookies = TA_ProjectManager.Instance.curCookieContainer;
		FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>
		{
			{ "costMillisecond", iTime.ToString() },
			{ "isSuccess", (!bWin) ? "0" : "1" },
			{ "distance", dis.ToString() }
		});
		httpClient.Post(new Uri(baseUrl + "/game/match/updateCarResult_json"), content, HttpCompletionOption.AllResponseContent, delegate(HttpResponseMessage<byte[]> r)
		{
			if (r == null)
			{
				return;
			}
			string s = System.Text.Encoding.Default.GetString(r.Data);
			Debug.Log(s);
			clientInfo clientInfo = JsonConvert.DeserializeObject<clientInfo>(s);
			if (CheckSuccess(clientInfo.s))
			{
				clientList data = clientInfo.data;
				string over = data.over;
				string overRate = data.overRate;
				string bestResult = data.bestResult;
				string result = data.result;
				string carScores = data.carScores;
				string share_url = data.share_url;
				UINode_ResultInfo uINode_ResultInfo = UIMgr.Instance.GetUI(EM_UINode.emUI_ResultInfo) as UINode_ResultInfo;
				// After filling the result node, the screen is shown only on success, so a failed
				// report leaves it hidden.
				uINode_ResultInfo.SetRankInfo(over, overRate, bestResult, result, carScores, share_url);
				UIMgr.Instance.ShowUI(EM_UINode.emUI_ResultInfo, true);
			}
		});
	}

	/// <summary>
	/// Loads the profile into the user info node and puts the nickname on the grade menu.
	/// </summary>
	public void get_PersonalInfo()
	{
		HttpClient httpClient = new HttpClient();
		httpClient.Cookies = TA_ProjectManager.Instance.curCookieContainer;
		httpClient.GetByteArray(new Uri(baseUrl + "/user/userInfo_json"), HttpCompletionOption.AllResponseContent, delegate(HttpResponseMessage<byte[]> r)
		{
			string s = System.Text.Encoding.Default.GetString(r.Data);
			Debug.Log(s);
			m_Info_Personal m_Info_Personal = JsonConvert.DeserializeObject<m_Info_Personal>(s);
			if (CheckSuccess(m_Info_Personal.s))
			{
				infoPerson_list data = m_Info_Personal.data;
				if (data != null)
				{
					string id = data.id;
					string username = data.username;
					string password = data.password;
					string area_code = data.area_code;
					string mobile = data.mobile;
					string name = data.name;
					string sex = data.sex;
					string country = data.country;
					string province = data.province;
					string city = data.city;
					string group = data.group;
					string birthday = data.birthday;
					string avater = data.avater;
					string school_cn = data.school_cn;
					string nickname = data.nickname;
					UINode_UserInfo uINode_UserInfo = UIMgr.Instance.GetUI(EM_UINode.emUI_UserInfo) as UINode_UserInfo;
					// The argument order differs from the DTO: nickname is passed after name and
					// before sex.
					uINode_UserInfo.SetUserInfo(id, username, password, area_code, mobile, name, nickname, sex, country, province, city, group, birthday, avater, school_cn);
					UINode_GradeMenu uINode_GradeMenu = UIMgr.Instance.GetUI(EM_UINode.emUI_GradeMenu) as UINode_GradeMenu;
					uINode_GradeMenu.SetUsername(nickname);
				}
			}
		});
	}

	/// <summary>
	/// Sets CGameMgr.Instance.Guider from isFirst and then runs _del. _del runs only on a "200"
	/// reply, so callers get no continuation on failure.
	/// </summary>
	public void if_join_Info(Action _del)
	{
		HttpClient httpClient = new HttpClient();
		httpClient.Cookies = TA_ProjectManager.Instance.curCookieContainer;
		httpClient.GetByteArray(new Uri(baseUrl + "/game/match/isFirst_json"), HttpCompletionOption.AllResponseContent, delegate(HttpResponseMessage<byte[]> r)
		{
			string s = System.Text.Encoding.Default.GetString(r.Data);
			Debug.Log(s);
			if_hasJoined if_hasJoined = JsonConvert.DeserializeObject<if_hasJoined>(s);
			if (CheckSuccess(if_hasJoined.s))
			{
				string isFirst = if_hasJoined.data.isFirst;
				Debug.Log("Guider: " + isFirst);
				CGameMgr.Instance.Guider = bool.Parse(isFirst);
				if (_del != null)
				{
					_del();
				}
			}
		});
	}

	/// <summary>
	/// CheckSuccess returns true only for "200", so the inner test passes whenever it is reached.
	/// Guider is toggled, not set, so two successful calls flip it back.
	/// </summary>
	public void if_update_Info()
	{
		HttpClient httpClient = new HttpClient();
		httpClient.Cookies = TA_ProjectManager.Instance.curCookieContainer;
		httpClient.GetByteArray(new Uri(baseUrl + "/game/match/updateFirst_json"), HttpCompletionOption.AllResponseContent, delegate(HttpResponseMessage<byte[]> r)
		{
			string s = System.Text.Encoding.Default.GetString(r.Data);
			Debug.Log(s);
			if_updataNew if_updataNew = JsonConvert.DeserializeObject<if_updataNew>(s);
			if (CheckSuccess(if_updataNew.s))
			{
				string s2 = if_updataNew.s;
				Debug.Log("如果是200为真：" + s2);
				if (s2 == "200")
				{
					CGameMgr.Instance.Guider = !CGameMgr.Instance.Guider;
				}
			}
		});
	}

	/// <summary>
	/// Posts the new password and avatar. On success it passes back the avatar string that was
	/// sent, not a value from the reply. _del is invoked without a null check, so it must not be
	/// null.
	/// </summary>
	public void Post_UpdateUserInfo(string strPassword, string strAvater, Action<string> _del)
	{
		HttpClient httpClient = new HttpClient();
		httpClient.Cookies = TA_ProjectManager.Instance.curCookieContainer;
		FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>
		{
			{ "password", strPassword },
			{ "avater", strAvater }
		});
		httpClient.Post(new Uri(baseUrl + "/client/student/update_json"), content, HttpCompletionOption.AllResponseContent, delegate(HttpResponseMessage<byte[]> r)
		{
			if (r == null)
			{
				return;
			}
			string s = System.Text.Encoding.Default.GetString(r.Data);
			Debug.Log(s);
			UpdateUserInfo updateUserInfo = JsonConvert.DeserializeObject<UpdateUserInfo>(s);
			if (CheckSuccess(updateUserInfo.s) && updateUserInfo.s == "200")
			{
				_del(strAvater);
			}
		});
	}

	private void Awake()
	{
		instance = this;
		// Replaces the field's initial baseUrl, so all requests here go to BusinessAPI.BASE_HOME
		// once Awake has run.
		baseUrl = BusinessAPI.BASE_HOME;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Logs in with a fixed form through a client without the shared cookie container. It keeps
	/// that client's cookies in `cookies` and sets bLogin on success.
	/// </summary>
	private void get_cookies()
	{
		HttpClient client = new HttpClient();
		FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>
		{
			{ "username", "test" },
			{ "password", "<password>" }
		});
		client.Post(new Uri(baseUrl + "/client/login/checkLogin.json "), content, HttpCompletionOption.AllResponseContent, delegate(HttpResponseMessage<byte[]> r)
		{
			if (r != null)
			{
				cookies = client.Cookies;
				string s = System.Text.Encoding.Default.GetString(r.Data);
				Debug.Log(s);
				if_updataNew if_updataNew = JsonConvert.DeserializeObject<if_updataNew>(s);
				if (CheckSuccess(if_updataNew.s))
				{
					bLogin = true;
				}
			}
		});
	}

	/// <summary>
	/// "200" returns true with no message. Any other status is parsed as an int to look up a
	/// message, which is shown for 2 seconds and logged as an error, and the method returns false.
	/// int.Parse throws on null or non-numeric input. "801" and "802" also start FadeToBoot.
	/// </summary>
	private bool CheckSuccess(string strS)
	{
		if (strS == "200")
		{
			return true;
		}
		notify.Template().Show(AuthenticationService.Instance.ParseMsgTo(int.Parse(strS)), 2f);
		if (strS == "801" || strS == "802")
		{
			StartCoroutine(FadeToBoot());
		}
		Debug.LogError(strS);
		return false;
	}

	/// <summary>
	/// Loads the named scene only after a successful get_cookies reply; otherwise the call does
	/// nothing.
	/// </summary>
	public void OpenScnen(string name)
	{
		if (bLogin)
		{
			SceneManager.LoadScene(name);
		}
	}

	/// <summary>
	/// Waits the same 2 seconds the notification is shown, then switches to the "Boot" scene
	/// through FadeTransition.
	/// </summary>
	private IEnumerator FadeToBoot()
	{
		yield return new WaitForSeconds(2f);
		FadeTransition.instance.transitionScene("Boot");
	}
}
