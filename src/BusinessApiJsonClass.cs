/*
 * Plain data classes mirroring JSON replies from the business server and the stored license
 * record. Most replies carry an int status s, which the license code compares against 200, plus
 * data and msg fields. Public fields suit Unity's JsonUtility, while the property-based classes
 * need a serializer that fills properties, such as Newtonsoft.Json.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class LicenseRegisterJsonClass
{
	public int s;

	public LicenseRegisterSaveDataJsonClass data;

	public string msg;
}
/// <summary>
/// Filled from server replies and also written to and read from the encrypted local license file.
/// </summary>
[Serializable]
public class LicenseRegisterSaveDataJsonClass
{
	public string token;

	public string sign;

	public string license;

	public string expire_at;

	/// <summary>
	/// Seconds the app may still run offline, counted from lastOpenTime; zero blocks offline use.
	/// </summary>
	public long remain_time;

	/// <summary>
	/// A Windows file time from DateTime.ToFileTime, read back with DateTime.FromFileTime.
	/// </summary>
	public long lastOpenTime;
}
[Serializable]
public class CheckUpdateJsonClass
{
	public int s;

	public CheckUpdateDataJsonClass data;

	public string msg;
}

[Serializable]
public class CheckUpdateDataJsonClass
{
	public int isUpdate;

	public string url;

	public string platform;

	public string version;

	public string desc;
}
[Serializable]
public class UploadJsonClass
{
	public int s;

	public UploadDataJsonClass data;
}

[Serializable]
public class UploadDataJsonClass
{
	public string url;

	public float size;
}
[Serializable]
public class CheckLoginJsonClass
{
	public int s;

	public CheckLoginDataJsonClass data;

	public string msg;
}
[Serializable]
public class CheckLoginDataJsonClass
{
	public int id;

	public string username;

	public string password;

	public string mobile;

	public int industry;

	public int category;

	public int school_id;

	public string type;

	public string name;

	public string garde;

	public string sex;

	/// <summary>
	/// "class" is a C# keyword, so the JSON key is mapped onto className.
	/// </summary>
	[JsonProperty("class")]
	public string className;

	public string contact;

	public string number;
}
[Serializable]
public class LogoutJsonClass
{
	public int s;

	public string msg;
}
[Serializable]
public class m_Info_Personal
{
	/// <summary>
	/// A string here, unlike the int status fields of the other reply classes.
	/// </summary>
	public string s { get; set; }

	public infoPerson_list data { get; set; }
}
[Serializable]
public class infoPerson_list
{
	public string id { get; set; }

	public string username { get; set; }

	public string password { get; set; }

	public string area_code { get; set; }

	public string mobile { get; set; }

	public string name { get; set; }

	public string sex { get; set; }

	public string country { get; set; }

	public string province { get; set; }

	public string city { get; set; }

	public string group { get; set; }

	public string birthday { get; set; }

	public string avater { get; set; }

	public string school_cn { get; set; }

	public string nickname { get; set; }
}
public class UpdateUserInfo
{
	public string s { get; set; }

	public string msg { get; set; }
}
[Serializable]
public class PhoneSendMsgClass
{
	public int s;

	public string msg;
}

[Serializable]
public class FindPasswordClass
{
	public int s;

	public string msg;
}

[Serializable]
public class BannersBaseClass
{
	public int s;

	public BannersListClass data;
}

[Serializable]
public class BannersListClass
{
	[SerializeField]
	public BannerElementDataClass[] banners;
}
[Serializable]
public class BannerElementDataClass
{
	public string title;

	public string subtitle;

	public string image;

	public string url;

	public string type;
}
