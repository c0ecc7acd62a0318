/*
 * Static wrappers around the CI.HttpClient library that send requests to paths under BASE_HOME,
 * log the raw response, parse its JSON into a result object and hand it to an optional delegate.
 * Every call except UploadToCloud creates its own HttpClient and returns at once, so the result
 * arrives later inside the response lambda. In most of the callback methods, a missing body or a
 * failed parse reaches the delegate as null. checkLogin stores its client's cookie container on
 * TA_ProjectManager.Instance, and logout, updatePassword and the user-info and banner calls send
 * that container, so they rely on a prior login for session cookies. UploadToCloud is the one
 * blocking call and returns a bool.
 */
using System;
using UnityEngine;
using CI.HttpClient;
using System.IO;
using System.Collections.Generic;
using System.Text;

public class BusinessAPI
{
	/// <summary>
	/// Public, static and not readonly, so assigning it before any request changes the host for
	/// every URL built in this class.
	/// </summary>
	public static string BASE_HOME = "http://testing.world-api.example";
	/// <summary>
	/// Read only by checkUpdate, which appends "_game" to it.
	/// </summary>
	public static string MY_PLATFORM = "windows";

	private const string CHECK_ADDRESS = "/app/checkUpdate.json";
	private const string LICNESE_ADDRESS = "/license/register.json";
	private const string LICNESE_CHECK_ADDRESS = "/license/registerCheck.json";
	private const string UPLOAD_ADDRESS = "/client/Student/upload.json";
	private const string GETFILE_ADDRESS = "/client/Student/getFile.json";
	private const string CLIENT_LOGIN_ADRESS = "/client/login/checkLogin.json";
	private const string UPDATE_PASSWORD_ADRESS = "/client/student/updatePassword.json";
	private const string CLIENT_LOGOUT_ADRESS = "/client/student/logout.json";
	private const string GET_PHONE_AREA_CODE = "/area/getPhoneAreaCode_json";
	private const string SEND_MESSAGE = "/sms/send_json";
    private const string FIND_PASSWORD = "/client/login/findPwd_json";
	private const string BANNERS = "/client/home/banners.json";

	private static Action<HttpResponseMessage<byte[]>> HandleHttpResponse;	
	private static Action<HttpResponseMessage<Byte[]>> HandleUploadResponse;
	private static Action<UploadStatusMessage> HandleUploadStatus;

	public delegate void CheckUpdateCallBack(CheckUpdateJsonClass vo);

	public delegate void CheckBannersMsgCallback(BannersBaseClass res);

    public delegate void CheckUploadResponseCallBack(string response);

	public delegate void CheckLicenseCallBack(LicenseRegisterJsonClass vo);

    /// <summary>
    /// Passes the lastTime and boolean callback given to nomalCheckLicense back out unchanged, so
    /// the handler receives them without capturing them itself.
    /// </summary>
    public delegate void NormalLicenseCallBack(LicenseRegisterJsonClass vo, DateTime lastTime, AuthenticationService.AuthenticationCallBack boolCallback);

    public delegate void CheckUploadStateCallBack(string state);

    public delegate void CheckLoginCallBack(CheckLoginJsonClass vo);

    public delegate void CheckLogoutCallBack(LogoutJsonClass vo);

    public delegate void CheckPhoneSendMsgCallBack(PhoneSendMsgClass res);

	public delegate void CheckFindPasswordCallBack (FindPasswordClass res);

	/////////////////////////////////////////////////////
	/// 获取更新和初始数据
	/////////////////////////////////////////////////////
	public static void checkUpdate(CheckUpdateCallBack callback = null)
	{
		HttpClient client = new HttpClient();
		string version = Application.version;
		Debug.Log(version);
		// Example: with MY_PLATFORM "windows" and version "1.2", the query becomes
		// ?platform=windows_game&version=1.2.
		string url = BASE_HOME + CHECK_ADDRESS + "?platform=" + MY_PLATFORM + "_game" + "&version=" + version;

		Debug.Log("check update:" + url);
		// GetString delivers the body already decoded as a string in r.Data, while the other calls
		// decode the bytes as UTF-8 themselves.
		client.GetString(new Uri(url), r =>
		{
			string response = r.Data;
			Debug.Log("check update received:" + response);
			CheckUpdateJsonClass result = null;

			// If parsing throws, the warning is logged and the callback still runs, receiving
			// null.
			try
			{
			result = JsonUtility.FromJson<CheckUpdateJsonClass>(response);
			}
			catch
			{
				Debug.LogWarning("json parse failed");
			}

			if (callback != null)
			{
				callback(result);
			}
		});
	}

	public static void Download(string downUrl)
	{
		HttpClient client = new HttpClient();
		// Streams the response and logs the percentage each time progress is reported.
		client.GetByteArray(new Uri(downUrl), HttpCompletionOption.StreamResponseContent, r =>
		{
			Debug.Log("Download: " + r.PercentageComplete.ToString() + "%");
		});
	}

    /// <summary>
    /// 批量文件上传
    /// </summary>
	public static void UploadFile(Byte[] upBytes, string uploadUrl, CheckUploadResponseCallBack rCallback = null, CheckUploadStateCallBack uCallback = null)
	{
		HttpClient client = new HttpClient();

		// The body is multipart with two parts: a form part holding userfile=savefile, and a raw
		// part typed application/bytes holding upBytes.
		ByteArrayContent byteContent = new ByteArrayContent(upBytes,"application/bytes");
		var formContent = new FormUrlEncodedContent(new[]
			  {
				new KeyValuePair<string,string>("userfile", "savefile")
			  });
		var multiContent = new MultipartContent();
		multiContent.Add(formContent);
		multiContent.Add(byteContent);

		// The first lambda reports response progress and logs the body decoded as ASCII. The
		// second reports upload progress.
		client.Post(new Uri(uploadUrl), multiContent, HttpCompletionOption.StreamResponseContent, r => {
			Debug.Log("Download: " + r.PercentageComplete.ToString() + "%");
			Debug.Log(r.Data == null ? null : System.Text.Encoding.ASCII.GetString(r.Data));//接受数据
		}, u => {
			Debug.Log("Upload: " + u.PercentageComplete.ToString() + "%");//打印进度
		});
	}

    //获取上传本地文件到云端
    public static bool UploadToCloud(string zipN,string zipPath)
    {
        // Runs synchronously: HttpUploadClient.Execute returns the response text directly, and the
        // using block closes the file once the method returns or throws.
        using (FileStream fileStream = new FileStream(zipPath,
              FileMode.Open, FileAccess.Read))
        {
            // Left empty, so no extra post parameters accompany the stream and the zipN file name.
            Dictionary<string, string> formParams = new Dictionary<string, string>();
            string responseStr = HttpUploadClient.Execute(new UploadParameterType
            {
                Url = BASE_HOME + UPLOAD_ADDRESS,
                UploadStream = fileStream,
                FileNameValue = zipN,
                PostParameters = formParams
            });

            Debug.Log("upload：" + responseStr);
            UploadJsonClass result = null;  //返回的结果

            try
            {
                result = JsonUtility.FromJson<UploadJsonClass>(responseStr);
                // Only s == 200 counts as success. A null result or any other code falls through
                // to return false.
                if (result != null && result.s == 200) //200代表数据返回成功
                {
                    return true;
                }

            }
            catch (Exception)
            {
                Debug.LogWarning("json parse failed");
                // Unlike the callback-based methods, a parse failure here is rethrown after
                // logging, so callers must handle the exception.
                throw;
            }
            return false; //数据返回失败
        }
    }

	/// <summary>
	/// 授权上传
	/// </summary>
	public static void checkLicense(string license, CheckLicenseCallBack callback = null)
	{
		HttpClient client = new HttpClient();
		string url = BASE_HOME + LICNESE_ADDRESS;
		// The device's unique identifier is posted alongside the license as the key field.
		var cont = new FormUrlEncodedContent(new[]
			  {
				new KeyValuePair<string,string>("license", license),
                 new KeyValuePair<string,string>("key", SystemInfo.deviceUniqueIdentifier)
			  });
		Debug.Log("checkLicense:" + url + "param" + cont.ToString());
		client.Post(new Uri(url), cont, HttpCompletionOption.AllResponseContent, r =>
		{
            // A response with no body reaches the callback as null, without any parsing.
            if (r.Data == null)
            {
                if (callback != null)
                {
                    callback(null);
                }
                return;
            }

			string response = Encoding.UTF8.GetString(r.Data);
			Debug.Log("checkLicense received:" + response);
			LicenseRegisterJsonClass result = null;
		
			try
			{
				result = JsonUtility.FromJson<LicenseRegisterJsonClass>(response);
			}
			catch 
			{
                Debug.LogWarning("json parse failed");
			}
		
			if (result != null)
			{
                // Before the result is handed on, the submitted license and the current time are
                // written into data. The time is stored as a Windows file time: 100-nanosecond
                // ticks since 1601 UTC.
                if (result.data != null)
                {
                    result.data.license = license;
                    //存储上一次的时间
                    result.data.lastOpenTime = DateTime.Now.ToFileTime();
                }
            }

            if (callback != null)
			{
				callback(result);
			}
		});
	}

    /// <summary>
    /// 常规授权后的人脸识别检测
    /// </summary>
    public static void nomalCheckLicense(LicenseRegisterSaveDataJsonClass data, DateTime lastTime, NormalLicenseCallBack callback = null,AuthenticationService.AuthenticationCallBack bCallback=null)
    {
        HttpClient client = new HttpClient();
        string url = BASE_HOME + LICNESE_CHECK_ADDRESS;
        // The saved license and token are posted together with the device identifier.
        var cont = new FormUrlEncodedContent(new[]
               {
                 new KeyValuePair<string,string>("license", data.license),
                 new KeyValuePair<string,string>("key", SystemInfo.deviceUniqueIdentifier),
                 new KeyValuePair<string,string>("token",data.token),
        });
        Debug.Log("nomalCheckLicense:" + url + "param" + cont.ToString());
        client.Post(new Uri(url), cont, HttpCompletionOption.AllResponseContent, r =>
        {
            if (r.Data == null)
            {
                if (callback != null)
                {
                    // With no body, callback receives null, but bCallback is never invoked because
                    // the lambda returns here.
                    callback(null, lastTime, bCallback);
                }
                return;
            }

            string response = Encoding.UTF8.GetString(r.Data);
            Debug.Log("nomalCheckLicense received:" + response);
            LicenseRegisterJsonClass result = null;

            try
            {
                result = JsonUtility.FromJson<LicenseRegisterJsonClass>(response);
            }
            catch
            {
                Debug.LogWarning("json parse failed");
            }

            if (result != null)
            {
                if (result.data != null)
                {
                    result.data.license = data.license;
                    result.data.lastOpenTime = DateTime.Now.ToFileTime();
                }
            }

            // Both delegates can fire for one response: callback first, then bCallback with a pass
            // or fail verdict.
            if (callback != null)
            {
                callback(result, lastTime, bCallback);
            }


            if (bCallback != null)
            {
                // The verdict is true only when data exists and remain_time is positive. For
                // example, remain_time 0 or a failed parse gives false, and the message is null
                // when nothing parsed.
                bCallback(result != null && result.data != null && result.data.remain_time > 0, result != null ? result.msg : null);
            }
        });
    }

    /// 校验登录
    /// </summary>
    public static void checkLogin(string username, string password, string platform, CheckLoginCallBack logCallback = null)
    {
        HttpClient client = new HttpClient();
        string url = BASE_HOME + CLIENT_LOGIN_ADRESS;
        var cont = new FormUrlEncodedContent(new[]
             {
                new KeyValuePair<string,string>("username", username),
                new KeyValuePair<string,string>("password", password),
                new KeyValuePair<string,string>("platform", platform)
              });
        Debug.Log("checkLogin:" + url + "param" + cont.ToString());

        client.Post(new Uri(url), cont, HttpCompletionOption.AllResponseContent, r =>
        {
            if (r.Data == null)
            {
                if (logCallback != null)
                {
                    logCallback(null);
                }
                return;
            }

            string response = Encoding.UTF8.GetString(r.Data);
            Debug.Log("checkLog received:" + response);

            String cookies = r.OriginalResponse.Headers.Get("Set-Cookie");

            System.Net.CookieContainer cookieContainer = new System.Net.CookieContainer();
            Debug.Log(client.Cookies);
            //加入我们自己的cookies容器方便后面使用
            TA_ProjectManager.Instance.curCookieContainer = client.Cookies;

            //清除原有的缓存
            TA_ProjectManager.Instance.cookies.Clear();
            //加入自定义的cookies容器
            foreach (System.Net.Cookie cookie in TA_ProjectManager.Instance.curCookieContainer.GetCookies(new Uri(url)))
            {
                TA_ProjectManager.Instance.cookies.Add(cookie.Name, cookie.Value);
            }
            CheckLoginJsonClass result = null;

            try
            {
                result = JsonUtility.FromJson<CheckLoginJsonClass>(response);
            }
            catch
            {
                Debug.LogWarning("json parse failed");
            }

            if (logCallback != null)
            {
                logCallback(result);
            }
        });
    }

    /// 校验注销登录
    /// </summary>
    public static void logout(string userId, CheckLogoutCallBack logoutCallback = null)
    {
        HttpClient client = new HttpClient();
        string url = BASE_HOME + CLIENT_LOGOUT_ADRESS;
        var cont = new FormUrlEncodedContent(new[]
             {
                new KeyValuePair<string,string>("userId", userId)
              });
        Debug.Log("logout:" + url + "param" + cont.ToString());
        // The shared container is attached only when a login has stored one. Otherwise the request
        // uses the new client's own container.
        if (TA_ProjectManager.Instance.curCookieContainer != null)
        {
            client.Cookies = TA_ProjectManager.Instance.curCookieContainer;
        }
        Debug.Log(client.Cookies);
        client.Post(new Uri(url), cont, HttpCompletionOption.AllResponseContent, r =>
        {
            if (r.Data == null)
            {
                if (logoutCallback != null)
                {
                    logoutCallback(null);
                }
                return;
            }

            string response = Encoding.UTF8.GetString(r.Data);
            Debug.Log("Logout received:" + response);
            LogoutJsonClass result = null;

            try
            {
                result = JsonUtility.FromJson<LogoutJsonClass>(response);
            }
            catch
            {
                Debug.LogWarning("json parse failed");
            }

            if (logoutCallback != null)
            {
                logoutCallback(result);
            }
        });
    }


    ///修改密码
    public static void updatePassword(string old_pwd, string new_pwd,string userId, CheckLoginCallBack passwordLogJsonCallback = null)
    {
        HttpClient client = new HttpClient();
        string url = BASE_HOME + UPDATE_PASSWORD_ADRESS;
        var cont = new FormUrlEncodedContent(new[]
             {
                new KeyValuePair<string,string>("old_pwd", old_pwd),
                new KeyValuePair<string,string>("new_pwd", new_pwd),
                new KeyValuePair<string,string>("userId", userId)
              });
        Debug.Log("updatePassword:" + url + "param" + cont.ToString());
        // The reply is parsed as CheckLoginJsonClass and returned through the login callback type.
        if (TA_ProjectManager.Instance.curCookieContainer != null)
        {
            client.Cookies = TA_ProjectManager.Instance.curCookieContainer;
        }
        client.Post(new Uri(url), cont, HttpCompletionOption.AllResponseContent, r =>
        {
            if (r.Data == null)
            {
                if (passwordLogJsonCallback != null)
                {
                    passwordLogJsonCallback(null);
                }
                return;
            }

            string response = Encoding.UTF8.GetString(r.Data);
            Debug.Log("updatePassword received:" + response);
            CheckLoginJsonClass result = null;

            try
            {
                result = JsonUtility.FromJson<CheckLoginJsonClass>(response);
            }
            catch
            {
                Debug.LogWarning("json parse failed");
            }

            if (passwordLogJsonCallback != null)
            {
                passwordLogJsonCallback(result);
            }
        });
    }

    /// <summary>
    /// 发送手机验证码
    /// </summary>
    public static void PhoneSendMsg(string area_code, string mobile, CheckPhoneSendMsgCallBack phoneMsgCallback = null)
    {
        // No session cookies are attached to this request or to FindPassword.
        HttpClient client = new HttpClient();
        string url = BASE_HOME + SEND_MESSAGE;
        var cont = new FormUrlEncodedContent(new[]
             {
                new KeyValuePair<string,string>("area_code", area_code),
                new KeyValuePair<string,string>("mobile", mobile)
              });
        Debug.Log("PhoneSendMsg:" + url + "param" + cont.ToString());

        client.Post(new Uri(url), cont, HttpCompletionOption.AllResponseContent, r =>
        {
            if (r.Data == null)
            {
                if (phoneMsgCallback != null)
                {
                    phoneMsgCallback(null);
                }
                return;
            }

            string response = Encoding.UTF8.GetString(r.Data);
            Debug.Log("PhoneSendMsg received:" + response);
            PhoneSendMsgClass result = null;

            try
            {
                result = JsonUtility.FromJson<PhoneSendMsgClass>(response);
            }
            catch
            {
                Debug.LogWarning("json parse failed");
            }

            if (phoneMsgCallback != null)
            {
                phoneMsgCallback(result);
            }
        });
    }

    /// <summary>
    /// 找回密码
    /// </summary>
    public static void FindPassword(string area_code, string mobile, string password,string mcode, CheckFindPasswordCallBack findPasswordCallback = null)
    {
        HttpClient client = new HttpClient();
        string url = BASE_HOME + FIND_PASSWORD;
        var cont = new FormUrlEncodedContent(new[]
             {
                new KeyValuePair<string,string>("area_code", area_code),
                new KeyValuePair<string,string>("mobile", mobile),
                new KeyValuePair<string,string>("password", password),
                new KeyValuePair<string,string>("mcode", mcode)
              });
        Debug.Log("FindPassword:" + url + "param" + cont.ToString());

        client.Post(new Uri(url), cont, HttpCompletionOption.AllResponseContent, r =>
        {
            if (r.Data == null)
            {
                if (findPasswordCallback != null)
                {
                    findPasswordCallback(null);
                }
                return;
            }

            string response = Encoding.UTF8.GetString(r.Data);
            Debug.Log("FindPassword received:" + response);
            FindPasswordClass result = null;

            try
            {
                result = JsonUtility.FromJson<FindPasswordClass>(response);
            }
            catch
            {
                Debug.LogWarning("json parse failed");
            }

            if (findPasswordCallback != null)
            {
                findPasswordCallback(result);
            }
        });

    }

    /// <summary>
    /// 获取用户信息
    /// </summary>
    public static void get_PersonalInfo(Action<m_Info_Personal> userInfoCallBack)
    {
        HttpClient client = new HttpClient();
        // Assigned unconditionally, so before any login the client gets whatever
        // curCookieContainer holds, which may be null.
        client.Cookies = TA_ProjectManager.Instance.curCookieContainer;
        client.GetByteArray(new Uri(BASE_HOME + "/user/userInfo_json"), HttpCompletionOption.AllResponseContent, r =>
        {
            string content = r.Data == null ? null : Encoding.UTF8.GetString(r.Data);       
            Debug.Log(content);
            m_Info_Personal result = null;

            try
            {
                // Parsed with Newtonsoft rather than JsonUtility. The result stays null when the
                // body is missing or cannot be parsed, and the callback still runs.
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<m_Info_Personal>(content);//处理解析
            }
            catch
            {
                Debug.LogWarning("json parse failed");
            }

            if (userInfoCallBack != null)
                userInfoCallBack(result);
        });
    }

    /// <summary>
    /// 修改用户信息
    /// </summary>
    public static void Post_UpdateUserInfo(string strAvater, Action<string> _del)
    {
        HttpClient client = new HttpClient();
        client.Cookies = TA_ProjectManager.Instance.curCookieContainer;
        var cont = new FormUrlEncodedContent(new Dictionary<string, string>
           {
               {"avater",strAvater}
           });

        client.Post(new Uri(BASE_HOME + "/client/student/update_json"), cont, HttpCompletionOption.AllResponseContent, r =>
        {
            string jsonstr = r.Data == null ? null : Encoding.UTF8.GetString(r.Data);
            UpdateUserInfo result = null;
            try
            {
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<UpdateUserInfo>(jsonstr);
            }
            catch
            {
                Debug.LogWarning("json parse failed");
            }
            // Here s is compared as the string "200", unlike UploadToCloud's numeric check. On
            // success _del receives the submitted strAvater, not server data. On any failure
            // nothing is called.
            if (_del != null && result != null && result.s == "200")
            {
                _del(strAvater);
            }
        });
    }

	public static void GetBannersDatas(string platform, string version, string lang, string platformVersion, CheckBannersMsgCallback getBannersCallback = null)
	{
        HttpClient client = new HttpClient();
        client.Cookies = TA_ProjectManager.Instance.curCookieContainer;
		// Values are concatenated unescaped, so they must already be URL-safe. For example,
		// platform "windows" and version "1.0" give ?platform=windows&version=1.0 followed by the
		// lang and platformVersion pairs.
		string url = BASE_HOME + "/client/home/banners.json"+"?platform="+platform+"&version="+version+"&lang="+lang+"&platformVersion="+platformVersion;
        Debug.Log("GetBannersDatas:" + url);

        client.GetByteArray(new Uri(url), HttpCompletionOption.AllResponseContent, r =>
        {
			if (r.Data == null)
			{
				if (getBannersCallback != null)
				{
					getBannersCallback(null);
				}
				return;
			}

			string response = Encoding.UTF8.GetString(r.Data);
            Debug.Log("BannersBaseClass received:" + response);
			BannersBaseClass result = null;

            try
            {
				result = JsonUtility.FromJson<BannersBaseClass>(response);
            }
            catch
            {
                Debug.LogWarning("json parse failed");
            }

			if (getBannersCallback != null)
			{
				getBannersCallback(result);
			}
        });
    }

	public const string SPECIAL_COMPANY = "_WelriRen";
}
