/*
 * Holds the game's fixed strings: tag names, an audio manager object name, and localized messages
 * that are looked up by key. It also defines a MonoBehaviour that shows timed tip text and toggles
 * a guide panel. Each TextString property asks TA_LocalizationManager again on every read, so the
 * text follows whatever that manager returns at that moment. On Start, TaDiaoUIManager logs any
 * missing inspector references, wires the guide button and sets its label. Each click toggles the
 * panel, relabels the button and calls ChangeGameStatus on the game controller.
 */
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using ElraVex;

public class TaDiaoStringConfig
{

  public class Common
  {
    public const string Empty = "";
  }

  public class TagString
  {
    public const string MainCamera = "MainCamera";
    public const string Player = "Player";
    public const string PropContainer = "propContainer";
    public const string DiaoGou = "diaogou";
    public const string Ground = "ground";
    public const string Ship = "ship";
    public const string SafeRange = "safeRange";
  }

  public class TextString
  {
    private static string transportSuccessful;
    private static string destroyPropContainer;
    private static string transportFailed;
    private static string resetPropContainer;
    private static string guideBtnCloseText;
    private static string guideBtnGuideText;

    public static string EndGameTips(int _finishCount, int _succeedCount, int _failCount, int _destroyCount)
    {
      // The header picks the success key when _finishCount is at least _succeedCount. For example,
      // 5 finished against 5 gives success and 4 against 5 gives fail. Three count lines follow,
      // each count placed between a localized prefix and suffix and separated by newlines.
      string str = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_GAME_OVER") + (_finishCount >= _succeedCount ? TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_SUCCESS_TASK") : TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_FAIL_TASK")) + "!\n"
        + TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_TRANS_SUCCESS") + _finishCount + TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CONTAINERS_SUCCESS") + "\n"
        + TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_TRANS_FIAL") + _failCount + TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CONTAINERS_FAIL") + "\n"
        + TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_DESTROY_CONTAINERS") + _destroyCount + TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_BE_DESTROYED");
      return str;
    }


    public static string TransportSuccessful
    {
      get
      {
        // Every get repeats the lookup and writes the result into the backing field before
        // returning it, so the value comes from the current lookup and not from earlier reads.
        return transportSuccessful = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_SUCCESS_TRANS");
      }
    }

    public static string DestroyPropContainer
    {
      get
      {
        return destroyPropContainer = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CONTAINERS_DESTROY");
      }
    }

    public static string TransportFailed
    {
      get
      {
        return transportFailed = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_FAIL_TRANS");
      }
    }

    public static string ResetPropContainer
    {
      get
      {
        return resetPropContainer = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_CONTAINERS_PLACED");
      }
    }

    public static string GuideBtnCloseText
    {
      get
      {
        return guideBtnCloseText = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_START");
      }
    }

    public static string GuideBtnGuideText
    {
      get
      {
        return guideBtnGuideText = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_TUTORIAL");
      }
    }
  }

  public class GameObjectString
  {
    public const string TaDiaoAudioSourceManager = "TaDiaoAudioSourceManager";
  }
}

public class TaDiaoUIManager : MonoBehaviour
{
  #region 公用字段
  [Tooltip("文字提示的canvas")]
  public Canvas f_tipsCanvas;
  [Tooltip("文字提示text")]
  public Text f_tipsText;
  [Tooltip("提示text")]
  public GameObject f_controlTipsText;
  [Tooltip("关闭按钮")]
  public Button f_guideBtn;
  [Tooltip("关闭按钮的文字")]
  public Text f_guideBtnText;
  public TaDiaoGameController f_gameController;
  #endregion

  #region 继承方法
  private void Start()
  {
    // These checks only log errors and don't stop Start, so AddGameObjectListener still runs
    // afterwards.
    DebugErrorIfParamsNull();
    AddGameObjectListener();
  }

  private void Update()
  {

  }
  #endregion

  #region 公有方法
  /// <summary>
  /// 监听UI变化
  /// </summary>
  private void AddGameObjectListener()
  {
    f_guideBtn.onClick.AddListener(OnGuideBtnClick);
    // This is the same text OnGuideBtnClick picks when the control tips object is active.
    f_guideBtnText.text = TaDiaoStringConfig.TextString.GuideBtnCloseText;
  }
  /// <summary>
  /// 检查参数
  /// </summary>
  private void DebugErrorIfParamsNull()
  {
    // Unity's bool conversion on objects also reports destroyed objects as missing.
    if (!f_tipsCanvas)
    {
      Debug.LogError("Canvas为空");
    }
    if (!f_tipsText)
    {
      Debug.LogError("tipsText为空");
    }
    if (!f_controlTipsText)
    {
      Debug.LogError("f_controlTipsText为空");
    }
    if (!f_guideBtn)
    {
      Debug.LogError("f_guideBtn为空");
    }
    if (!f_guideBtnText)
    {
      Debug.LogError("f_guideBtnText为空");
    }
    if (!f_gameController)
    {
      Debug.LogError("gameController为空");
    }
  }

  /// <summary>
  /// 显示提示文字
  /// </summary>
  /// <param name="_tips">提示文字</param>
  /// <param name="_duration">持续时间</param>
  /// <param name="_delay">提示间隔</param>
  public void ShowTipsText(string _tips, float _duration = 1.0f, float _delay = 0.0f)
  {
    // Every call starts its own coroutine on the same Text. When calls overlap, their writes
    // interleave, and an earlier one that finishes clears text a later one set.
    StartCoroutine(IEShowText(f_tipsText, _tips, _duration, _delay));
  }

  /// <summary>
  /// 显示提示文字
  /// </summary>
  /// <param name="_tips">提示文字</param>
  /// <param name="_duration">持续时间</param>
  /// <param name="_delay">提示间隔</param>
  private void ShowTipsText(string _tips, Color _color, float _duration = 1.0f, float _delay = 0.0f)
  {
    // The color is set right away and stays on the Text after the tip clears. Tips shown later
    // through the public overload keep it.
    ShowTipsText(_tips, _duration, _delay);
    f_tipsText.color = _color;
  }

  /// <summary>
  /// 延迟显示文字
  /// </summary>
  /// <param name="_str">文字内容</param>
  /// <param name="_duration">停留时间</param>
  /// <param name="_delay">显示前，停顿时间</param>
  /// <returns></returns>
  public IEnumerator IEShowText(Text _text, string _str, float _duration, float _delay = 0.0f)
  {
    // The timer counts down duration plus delay in fixed steps. With duration 1, delay 0.5 and
    // fixedDeltaTime 0.02, it starts at 1.5. Text stays unchanged while the timer is at least 1,
    // roughly the first 25 steps, and is cleared once it reaches 0, about step 75.
    float timer = _duration + _delay;
    bool isShow = true;
    while (isShow)
    {
      yield return new WaitForFixedUpdate();
      timer -= Time.fixedDeltaTime;
      if (timer - _duration >= 0)
      {
        continue;
      }
      // The text is written again on every fixed step during the display window, not just once.
      _text.text = _str;
      if (timer <= 0)
      {
        isShow = false;
        // Clearing sets an empty string, whatever the Text held before the tip.
        _text.text = string.Empty;
      }
    }
  }

  /// <summary>
  /// 关闭/开启显示
  /// </summary>
  public void OnGuideBtnClick()
  {
    f_controlTipsText.gameObject.SetActive(!f_controlTipsText.gameObject.activeSelf);
    // This reads activeSelf after the toggle: active gives the close text and inactive gives the
    // guide text.
    f_guideBtnText.text = f_controlTipsText.gameObject.activeSelf ? TaDiaoStringConfig.TextString.GuideBtnCloseText : TaDiaoStringConfig.TextString.GuideBtnGuideText;
    // ChangeGameStatus is called on every click, whichever way the panel was toggled.
    f_gameController.ChangeGameStatus();
  }

  #endregion

}
