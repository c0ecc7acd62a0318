/*
 * Collects the minigame's texts and clip names. The six const names are passed to f_animation.Play
 * by ChaChePlayer. Each static property fetches its text from
 * TA_LocalizationManager.Instance.GetString by key on every read and stores the result in its
 * private field before returning it. f_NoneMessage is the empty text that ChaCheUIManager writes
 * to clear its tip.
 */
using UnityEngine;
using ElraVex;

/// <summary>
/// 叉车游戏字符串的配置
/// </summary>
public class ChaCheStringConfig {
    /// <summary>
    /// ChaCheUIManager assigns this when a tip's time runs out, which blanks the tip text.
    /// </summary>
    public static string f_NoneMessage = string.Empty;
    /// <summary>
    /// 完成任务的消息
    /// </summary>
    private static string f_FinishMissionMessage;
    /// <summary>
    /// 装载时的信息
    /// </summary>
    private static string f_LoadingMessage;
    /// <summary>
    /// 卸载时的信息
    /// </summary>
    private static string f_UnLoadingMessage;
    /// <summary>
    /// 过于远离目标的信息
    /// </summary>
    private static string f_FarAwayFromTargetMessage;
    /// <summary>
    /// 关闭按钮文本
    /// </summary>
    private static string f_CloseBtnMessage;
    /// <summary>
    /// 说明按钮文本
    /// </summary>
    private static string f_GuideBtnMessage;
    /// <summary>
    /// Clip names passed to f_animation.Play; each must match a clip on that Animation component.
    /// PlayChaCheAnimation picks one by lever direction and carry case.
    /// </summary>
    public const string f_UPHaveToHaveAnimation = "chacheB_UPS";
    public const string f_UPHaveToNoneAnimation = "chacheB_UP";
    public const string f_UPNoneToNoneAnimation = "chache_UP";
    public const string f_DownHaveToHaveAnimation = "chacheB_DowS";
    public const string f_DownHaveToNoneAnimation = "chacheB_Dow";
    public const string f_DownNoneToNoneAnimation = "chache_Dow";

    /// <summary>
    /// 得到成功的装载信息
    /// </summary>
    /// <param name="_successCount"></param>
    /// <param name="_leftCount"></param>
    /// <returns></returns>
    public static string GetSuccessLoadMessage(int _successCount, int _leftCount) {
        // Builds two lines: the delivered count between the KEY_SUCCESS_LOAD and KEY_BOX_NUMS
        // texts, then the remaining count before the KEY_IN_THE_TRUCK text. After the second of
        // five drops, PutBox passes (2, 3).
        return ElraVex.TA_LocalizationManager.Instance.GetString("KEY_SUCCESS_LOAD")+" "+ _successCount + " " + ElraVex.TA_LocalizationManager.Instance.GetString("KEY_BOX_NUMS")+"\n"+ _leftCount+" "+ElraVex.TA_LocalizationManager.Instance.GetString("KEY_IN_THE_TRUCK");
    }
    /// <summary>
    /// 完成任务的消息
    /// </summary>
    public static string F_FinishMissionMessage
    {
        get
        {
            f_FinishMissionMessage = ElraVex.TA_LocalizationManager.Instance.GetString("KEY_FINISH_MISSION");
            return f_FinishMissionMessage;
        }
    }
    /// <summary>
    /// 装载时的信息
    /// </summary>
    public static string F_LoadingMessage
    {
        get
        {
            f_LoadingMessage = ElraVex.TA_LocalizationManager.Instance.GetString("KEY_LOADING");
            return f_LoadingMessage;
        }
    }
    /// <summary>
    /// 卸载时的信息
    /// </summary>
    public static string F_UnLoadingMessage
    {
        get
        {
            f_UnLoadingMessage = ElraVex.TA_LocalizationManager.Instance.GetString("KEY_UNLOADING");
            return f_UnLoadingMessage;
        }
    }
    /// <summary>
    /// 过于远离目标的信息
    /// </summary>
    public static string F_FarAwayFromTargetMessage
    {
        get
        {
            f_FarAwayFromTargetMessage = ElraVex.TA_LocalizationManager.Instance.GetString("KEY_TOO_FAR");
            return f_FarAwayFromTargetMessage;
        }
    }
    /// <summary>
    /// 关闭按钮文本
    /// </summary>
    public static string F_CloseBtnMessage
    {
        get
        {
            // The close-button label uses the KEY_START text and is shown while the instructions
            // panel is open.
            f_CloseBtnMessage = ElraVex.TA_LocalizationManager.Instance.GetString("KEY_START");
            return f_CloseBtnMessage;
        }
    }
    /// <summary>
    /// 说明按钮文本
    /// </summary>
    public static string F_GuideBtnMessage
    {
        get
        {
            f_GuideBtnMessage = ElraVex.TA_LocalizationManager.Instance.GetString("KEY_TUTORIAL");
            return f_GuideBtnMessage;
        }
    }
}
