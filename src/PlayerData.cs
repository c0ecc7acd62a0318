/*
 * Plain holder for a player's account and profile fields, with no behaviour.
 */
using UnityEngine;

public class PlayerData
{
    public byte byHeadIconID = 0;
    public string strUserName;
    public string strPhoneNum;
    public string strNickName;
    public string strRealName;
    public string strProvince;
    public string strCity;
    public string strGrade;
    public string strBirthday;
    public bool bMale;
    public string strPassword;
}
