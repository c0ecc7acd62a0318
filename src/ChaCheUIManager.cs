/*
 * Owns the on-screen tip text and the instructions toggle. ChaChePlayer and PutBox start
 * IEShowText as a coroutine: it waits out an optional delay, shows a message until its time runs
 * out, and then clears it. OnGuideBtnClick toggles the instructions panel, switches the button
 * label and background music, and copies the panel's visibility into
 * ChaCheGameMain.instance.f_IsPause, so the game runs only while the panel is hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 叉车游戏UI管理类
/// </summary>
public class ChaCheUIManager : MonoBehaviour
{
    /// <summary>
    /// 中间显示文本的组件
    /// </summary>
    public Text f_TipText;
    /// <summary>
    /// 说明文本
    /// </summary>
    public Text f_GuideBtnText;
    /// <summary>
    /// 指导按钮
    /// </summary>
    public Button f_GuideBtn;
    /// <summary>
    /// 操作说明
    /// </summary>
    public GameObject f_ControlTips;
    /// <summary>
    /// 背景音乐音源
    /// </summary>
    public AudioSource f_BackAudioSource;
    /// <summary>
    /// 等待器
    /// </summary>
    private WaitForSeconds f_Wait;
    /// <summary>
    /// 等待时间
    /// </summary>
    private float f_T = 0.02f;

    // Use this for initialization
    private void Start(){
        Init();
        ConfirmTargetIsNotNull();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init() {
        f_Wait = new WaitForSeconds(f_T);
        f_GuideBtn.onClick.AddListener(OnGuideBtnClick);
        // Starts with the close label, matching the paused state that ChaCheGameMain sets in Init.
        f_GuideBtnText.text = ChaCheStringConfig.F_CloseBtnMessage;
    }

    /// <summary>
    /// 确保目标不为空
    /// </summary>
    private void ConfirmTargetIsNotNull() {
        if (!f_TipText) {
            Debug.LogError("用于显示消息的Text为空！");
        }
        if (!f_GuideBtn) {
            Debug.LogError("教程按钮为空！");
        }
        if (!f_GuideBtnText) {
            Debug.LogError("教程按钮的提示文本为空！");
        }
        if (!f_ControlTips) {
            Debug.LogError("操控说明为空！");
        }
        if (!f_BackAudioSource) {
            Debug.LogError("背景音乐音源为空！");
        }
        else if (!f_BackAudioSource.clip) {
            Debug.LogError("背景音乐音源内的音乐为空！");
        }
    }

    /// <summary>
    /// 显示文本
    /// </summary>
    public IEnumerator IEShowText(string _text,float _time,float _delay=0) {
        // Each pass subtracts f_T, and the text is left untouched while more than _time remains.
        // For _time 0.5 and _delay 3, the text appears after about 3 seconds and clears about 0.5
        // seconds later. Overlapping coroutines share f_TipText, so the last writer wins and any
        // of them can clear it.
        float timer = _time + _delay;
        bool isShow = true;
        while (isShow) {
            yield return f_Wait;
            timer -= f_T;
            if (timer - _time >= 0) {
                continue;
            }
            f_TipText.text = _text;
            if (timer <= 0) {
                isShow = false;
                f_TipText.text = ChaCheStringConfig.f_NoneMessage;
            }
        }
    }

    /// <summary>
    /// 当指导按钮点击
    /// </summary>
    public void OnGuideBtnClick() {
        f_ControlTips.SetActive(!f_ControlTips.activeSelf);
        if (f_ControlTips.activeSelf) {
            f_GuideBtnText.text = ChaCheStringConfig.F_CloseBtnMessage;
            f_BackAudioSource.Pause();
        }
        else {
            f_GuideBtnText.text = ChaCheStringConfig.F_GuideBtnMessage;
            f_BackAudioSource.Play();
        }
        ChaCheGameMain.instance.f_IsPause = f_ControlTips.activeSelf;
    }
}
