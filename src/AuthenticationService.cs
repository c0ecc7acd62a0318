/*
 * Keeps the app's license state in an encrypted JSON file under the persistent data path and
 * decides whether the app may run. An activation goes through connectToVerfyLicense to a remote
 * check, and verfyHandler stores the returned record only when its RSA signature and its
 * device-bound token both verify. Later launches re-check the stored record offline with
 * hasValidToken, then call checkTimeIsLegal, which asks the server again once a second or more has
 * passed since lastOpenTime and falls back to the stored offline allowance when no reply comes.
 * The same singleton also saves and loads per-user competition scene data.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Ionic.Zip;
using Newtonsoft.Json;
using ElraVex;
using UnityEngine;

public class AuthenticationService
{
	/// <summary>
	/// res tells whether the license is usable; msg carries a localized or server message, or null.
	/// </summary>
	public delegate void AuthenticationCallBack(bool res, string msg);

	private const string localValidFile = "growlib_license.valid";

	private const string userExten = ".userCompetitionScene";

	private AuthenticationCallBack authenticationCallBack;

	private const int checkSecond = 1;

	private static AuthenticationService m_instance;

	/// <summary>
	/// Created lazily on first access; creation is not locked, so it relies on being reached from
	/// one thread.
	/// </summary>
	public static AuthenticationService Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new AuthenticationService();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// True only when the file exists, parses, and both the signature over the token and the
	/// token's device binding verify; any failing step gives false.
	/// </summary>
	public bool hasValidToken()
	{
		if (!File.Exists(Application.persistentDataPath + "/growlib_license.valid"))
		{
			Debug.Log("no local valid file");
			return false;
		}
		LicenseRegisterSaveDataJsonClass rawData = GetRawData();
		if (rawData != null)
		{
			bool flag = VerifySignedData(rawData.token, rawData.sign);
			bool flag2 = VerifyToken(rawData.license, rawData.token);
			Debug.Log("is local Legal:" + flag + flag2);
			if (flag && flag2)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reads the file through EncryptCenter, decrypts it and parses it; a parse exception is logged
	/// and yields null, while read or decrypt errors are not caught here.
	/// </summary>
	public LicenseRegisterSaveDataJsonClass GetRawData()
	{
		string content = EncryptCenter.LoadFile(Application.persistentDataPath + "/growlib_license.valid");
		string json = EncryptCenter.Decrypt(content);
		LicenseRegisterSaveDataJsonClass result = null;
		try
		{
			result = JsonUtility.FromJson<LicenseRegisterSaveDataJsonClass>(json);
		}
		catch
		{
			Debug.LogWarning("json parse failed");
		}
		return result;
	}

	public void checkTimeIsLegal(AuthenticationCallBack checkCallback)
	{
		// rawData is dereferenced without a null check, so this expects a readable license file.
		LicenseRegisterSaveDataJsonClass rawData = GetRawData();
		DateTime now = DateTime.Now;
		Debug.Log(now);
		DateTime lastTimeCheck = DateTime.FromFileTime(rawData.lastOpenTime);
		// If the clock reads earlier than the stored last-open time, one day (86400 seconds) is
		// taken off remain_time and the server check uses the current time as its reference point.
		if (DateTime.Compare(now, lastTimeCheck) < 0)
		{
			lastTimeCheck = DateTime.Now;
			rawData.remain_time -= 86400L;
			CheckTime(rawData, now, lastTimeCheck, checkCallback);
			return;
		}
		TimeSpan timeSpan = now.Subtract(lastTimeCheck);
		Debug.Log(timeSpan.Seconds);
		// A gap of one second or more triggers the server check; for example a last open 0.4 s ago
		// answers true at once with no network call.
		if (timeSpan.TotalSeconds >= 1.0)
		{
			CheckTime(rawData, now, lastTimeCheck, checkCallback);
		}
		else
		{
			checkCallback(true, null);
			return;
		}
		Debug.Log(timeSpan);
		Debug.Log(timeSpan.Hours);
	}

	private void CheckTime(LicenseRegisterSaveDataJsonClass data, DateTime curTimeCheck, DateTime lastTimeCheck, AuthenticationCallBack callback)
	{
		// curTimeCheck is not passed on; the reply comes back through normalCheckMsg with
		// lastTimeCheck and the caller's callback.
		BusinessAPI.nomalCheckLicense(data, lastTimeCheck, normalCheckMsg, callback);
	}

	private void normalCheckMsg(LicenseRegisterJsonClass msg, DateTime lastTime, AuthenticationCallBack bCallback)
	{
		// A null reply is treated as no network and defers to the offline allowance.
		if (msg == null)
		{
			NoInternetCheckLicense(null, lastTime, bCallback);
			return;
		}
		// Replaces the server message with a localized string keyed by the status code when one
		// exists.
		if (!string.IsNullOrEmpty(ParseMsgTo(msg.s)))
		{
			msg.msg = ParseMsgTo(msg.s);
		}
		// Accepted only with status 200 plus both verifications; the fresh record is stored with
		// lastOpenTime set to now.
		if (msg.s == 200 && VerifySignedData(msg.data.token, msg.data.sign) && VerifyToken(msg.data.license, msg.data.token))
		{
			msg.data.lastOpenTime = DateTime.Now.ToFileTime();
			saveToken(msg.data);
			bCallback(true, msg.msg);
		}
		else
		{
			// On rejection the token, sign and license are carried over from the old file while
			// remain_time becomes 0, so a later offline check fails at once.
			msg.data.lastOpenTime = DateTime.Now.ToFileTime();
			msg.data.expire_at = null;
			msg.data.license = GetRawData().license;
			msg.data.remain_time = 0L;
			msg.data.sign = GetRawData().sign;
			msg.data.token = GetRawData().token;
			saveToken(msg.data);
			bCallback(false, msg.msg);
		}
	}

	/// <summary>
	/// remain_time is a count of seconds measured from lastTimeCheck. Example: lastTimeCheck 10:00
	/// and remain_time 3600 allows running until 11:00; at or after 11:00 remain_time is zeroed and
	/// the callback gets false.
	/// </summary>
	private void NoInternetCheckLicense(LicenseRegisterSaveDataJsonClass data, DateTime lastTimeCheck, AuthenticationCallBack bCallback)
	{
		if (data == null)
		{
			data = GetRawData();
		}
		// A zero allowance fails without rewriting the file.
		if (data.remain_time == 0L)
		{
			bCallback(false, TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_MSG_1105"));
		}
		else
		{
			bool res = true;
			DateTime t = lastTimeCheck.AddSeconds(data.remain_time);
			if (DateTime.Compare(DateTime.Now, t) >= 0)
			{
				data.remain_time = 0L;
				res = false;
				bCallback(res, TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_MSG_1105"));
			}
			else
			{
				res = true;
				bCallback(res, null);
			}
			// Both non-zero outcomes rewrite the file with lastOpenTime set to now, which the next
			// checkTimeIsLegal measures from.
			data.lastOpenTime = DateTime.Now.ToFileTime();
			saveToken(data);
		}
	}

	public void connectToVerfyLicense(AuthenticationCallBack callback)
	{
		// This overload reports failure at once without contacting the server.
		callback(false, null);
	}

	public void connectToVerfyLicense(AuthenticationCallBack callback, string localLicense)
	{
		// Kept in a field because verfyHandler receives only the reply; a second call before the
		// reply arrives replaces it.
		authenticationCallBack = callback;
		BusinessAPI.checkLicense(localLicense, verfyHandler);
	}

	private void verfyHandler(LicenseRegisterJsonClass vo)
	{
		string msg = string.Empty;
		bool flag = false;
		// The record is saved only with status 200 and both checks passing; otherwise flag stays
		// false.
		if (vo != null && vo.s == 200)
		{
			string token = vo.data.token;
			string sign = vo.data.sign;
			bool flag2 = VerifySignedData(token, sign);
			bool flag3 = VerifyToken(vo.data.license, token);
			Debug.Log("isLegalServer:" + flag2);
			Debug.Log("isLegalToken:" + flag3);
			if (flag2 && flag3)
			{
				saveToken(vo.data);
				flag = true;
			}
			msg = vo.msg;
		}
		// A null reply yields the localized network hint; otherwise the localized status message,
		// or the server's own msg, is passed on.
		if (vo == null)
		{
			msg = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_PLEASE_CHECK_YOUR_NET");
		}
		else
		{
			if (!string.IsNullOrEmpty(Instance.ParseMsgTo(vo.s)))
			{
				vo.msg = Instance.ParseMsgTo(vo.s);
			}
			msg = vo.msg;
		}
		if (authenticationCallBack != null)
		{
			authenticationCallBack(flag, msg);
		}
	}

	private void saveToken(LicenseRegisterSaveDataJsonClass vo)
	{
		// Serializes the record with JsonUtility, encrypts it and overwrites the license file.
		string contents = EncryptCenter.Encrypt(JsonUtility.ToJson(vo));
		string text = Application.persistentDataPath + "/growlib_license.valid";
		EncryptCenter.CreateFile(text, contents);
		Debug.Log("saveToken:" + text);
	}

	private void removeToken()
	{
		string fileName = Application.persistentDataPath + "/growlib_license.valid";
		Remove(fileName);
	}

	/// <summary>
	/// Returns an empty string when the license file beside the app data is absent.
	/// </summary>
	private string loadLicenseFile()
	{
		Debug.Log(Application.dataPath);
		string text = Application.dataPath + "/growlib.license";
		if (File.Exists(text))
		{
			string text2 = LoadFile(text);
			return text2;
		}
		return string.Empty;
	}

	/// <summary>
	/// Checks an RSA signature with SHA-1 over the UTF-8 bytes of data against an embedded 1024-bit
	/// public key; a sign that is not valid Base64 throws FormatException.
	/// </summary>
	private bool VerifySignedData(string data, string sign)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(data);
		byte[] rgbSignature = Convert.FromBase64String(sign);
		RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider(1024);
		RSAParameters parameters = default(RSAParameters);
		parameters.Modulus = Convert.FromBase64String("p2XAjgr0RhJ7zdFN/dmwGQKZZcn41VPFSY5heUkvzd8kRN2xGAe/vGcepdbJQmMTL8V9EbEoybVvF9nyWenlQyFTdnQJTigY4wygi5AfJ3XDkLZP7tQ2rZ2vEshYSIPD3N8CCcz8bRPJdU3++EL8DLKOCQ34/uNmIuc4l2njOC8=");
		parameters.Exponent = Convert.FromBase64String("AQAB");
		rSACryptoServiceProvider.ImportParameters(parameters);
		return rSACryptoServiceProvider.VerifyData(bytes, new SHA1CryptoServiceProvider(), rgbSignature);
	}

	private bool VerifyToken(string localLicense, string remoteToken)
	{
		// The token is the MD5 hex of device id, license and device id again, so a record saved on
		// one device does not verify on another.
		string str = SystemInfo.deviceUniqueIdentifier + localLicense + SystemInfo.deviceUniqueIdentifier;
		string text = Md5Sum(str);
		if (text.Equals(remoteToken))
		{
			return true;
		}
		return false;
	}

	private string LoadFile(string fileName)
	{
		StreamReader streamReader = File.OpenText(fileName);
		string result = streamReader.ReadToEnd();
		streamReader.Close();
		return result;
	}

	private void CreateFile(string fileName, string thisData)
	{
		StreamWriter streamWriter = File.CreateText(fileName);
		streamWriter.Write(thisData);
		streamWriter.Close();
	}

	private void Remove(string fileName)
	{
		if (File.Exists(fileName))
		{
			File.Delete(fileName);
		}
	}

	private string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding uTF8Encoding = new UTF8Encoding();
		byte[] bytes = uTF8Encoding.GetBytes(strToEncrypt);
		MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
		byte[] array = mD5CryptoServiceProvider.ComputeHash(bytes);
		string text = string.Empty;
		// Each byte becomes two lowercase hex digits, e.g. 0x0A gives "0a", so the 16-byte hash
		// yields 32 characters.
		for (int i = 0; i < array.Length; i++)
		{
			text += Convert.ToString(array[i], 16).PadLeft(2, '0');
		}
		return text.PadLeft(32, '0');
	}

	public string ParseMsgTo(int msgNum)
	{
		string result = string.Empty;
		// Looks up "KEY_MSG_" plus the code; callers treat an empty result as no localized text.
		if (TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.TryGetString("KEY_MSG_" + msgNum, out result))
		{
			return result;
		}
		return result;
	}

	public void SaveUserCompetitionDataLocal(string saveData)
	{
		string fileName = CurrentUserCompetitionData();
		CreateFile(fileName, saveData);
	}

	public string CurrentUserCompetitionData()
	{
		int id = TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.CurLoginData.data.id;
		// Stored per logged-in user id, e.g. id 42 gives
		// "<persistentDataPath>/42.userCompetitionScene".
		string text = Application.persistentDataPath + "/" + id + ".userCompetitionScene";
		return text;
	}

	public Racing_SceneNode LoadCompetitionData()
	{
		// Prefers the user's saved file, otherwise the bundled default in StreamingAssets; returns
		// null when neither exists.
		if (File.Exists(CurrentUserCompetitionData()))
		{
			string text = CurrentUserCompetitionData();
			Debug.Log(File.ReadAllText(text));
			return JsonConvert.DeserializeObject<Racing_SceneNode>(File.ReadAllText(text), TA_Serialization.ConverterSettings);
		}
		string text2 = Path.Combine(Application.streamingAssetsPath, "OriginalCompetition.userCompetitionScene");
		Racing_SceneNode result = null;
		Debug.Log("path:" + text2);
		// A path containing "://" cannot be read with File, so WWW fetches it and is polled in a
		// busy loop until done, blocking the calling thread.
		if (text2.Contains("://"))
		{
			WWW wWW = new WWW(text2);
			while (!wWW.isDone)
			{
			}
			result = JsonConvert.DeserializeObject<Racing_SceneNode>(wWW.text, TA_Serialization.ConverterSettings);
		}
		else if (File.Exists(text2))
		{
			result = JsonConvert.DeserializeObject<Racing_SceneNode>(File.ReadAllText(text2), TA_Serialization.ConverterSettings);
		}
		return result;
	}
}
