/*
 * Holds shared helpers: a lane offset, text lookup and a URL language suffix, both following the
 * game manager's language, and an empty-string check.
 */
using UnityEngine;

#region [[ 文字转换表 ]]

public class CommonDefine
{
    public const float TURNDIS = 3.6f;

    public static string GetText(int _id)
    {
        if (CGameMgr.Instance != null)
        {
            return CTBLInfo.Inst.GetText(_id, CGameMgr.Instance.m_emLangeuage);
        }

        return null;
    }

    public static string GetLanguageQuery()
    {
        string result = string.Empty;
        switch (CGameMgr.Instance.m_emLangeuage)
        {
            case EM_Language.emL_Chinese:
                result = "?lang=cn";
                break;
            case EM_Language.emL_English:
                result = "?lang=en";
                break;
            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// On null or empty, writes "-" into the caller's variable and returns true; otherwise returns
    /// false.
    /// </summary>
    public static bool CheckStrings(ref string strTarget)
    {
        if (string.IsNullOrEmpty(strTarget))
        {
            strTarget = "-";
            return true;
        }

        return false;
    }
}

#endregion
