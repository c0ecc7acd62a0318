/*
 * Holds the drop stack. Its children start hidden, and each drop reveals the next one after
 * ChaChePlayer's lift clip finishes. IsPutTheBox returns false on success, which ChaChePlayer
 * stores as no longer carrying. Each drop shows a progress message through ChaCheUIManager after
 * the f_LoadTime delay. The drop that fills the last slot instead shows the finish message, clears
 * ChaCheGameMain.instance.f_IsGame and starts the departure coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 放下箱子类
/// </summary>
public class PutBox : MonoBehaviour
{
    /// <summary>
    /// 箱子数组
    /// </summary>
    private GameObject[] f_Boxes;
    /// <summary>
    /// 下标
    /// </summary>
    private int f_index;
    [Tooltip("卸载限制距离")]
    /// <summary>
    /// 卸货的限制距离
    /// </summary>
    public float f_LimitDistance;

    // Use this for initialization
    void Start () {
        Init();
        InitBoxesArray();
        ConfirmTargetIsNotNull();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init() {
        f_index = 0;
    }
    /// <summary>
    /// 初始化子子物体
    /// </summary>
    private void InitBoxesArray() {
        f_Boxes = new GameObject[transform.childCount];
        for (int i = 0; i < f_Boxes.Length; i++) {
            f_Boxes[i] = transform.GetChild(i).gameObject;
            f_Boxes[i].SetActive(false);
        }
    }
    /// <summary>
    /// 确保不为空
    /// </summary>
    private void ConfirmTargetIsNotNull() {
        if (f_Boxes.Length != 5) {
            Debug.LogError("箱子数组长度不对！");
        }
        if (transform.childCount != 5) {
            Debug.LogError("子物体长度不对！");
        }
    }
    /// <summary>
    /// 是否放下了箱子
    /// </summary>
    /// <returns></returns>
    public bool IsPutTheBox() {
        if (Vector3.Distance(ChaCheGameMain.instance.f_ChaChePlayer.f_ChaZi.transform.position, transform.position) <= f_LimitDistance) {
            PutTheBox();
            // Returning false means the box left the forks; when out of range, true keeps it
            // loaded.
            return false;
        }
        return true;
    }
    /// <summary>
    /// 卸载箱子
    /// </summary>
    private void PutTheBox() {
        if (f_index < f_Boxes.Length) {
            StartCoroutine(IEWaitAnimationOver(f_index));
            f_index++;
        }
        // Checked after the increment, so with five children the fifth drop makes f_index 5 and
        // ends the game.
        if (f_index == f_Boxes.Length) {
            StartCoroutine(ChaCheGameMain.instance.f_ChaCheUIManager.IEShowText(ChaCheStringConfig.F_FinishMissionMessage,ChaCheGameMain.instance.f_ChaChePlayer.f_NoneTime, ChaCheGameMain.instance.f_ChaChePlayer.f_LoadTime));
            ChaCheGameMain.instance.f_IsGame = false;
            StartCoroutine(ChaCheGameMain.instance.IEYunShuCheLeave());
        }
        else {
            StartCoroutine(ChaCheGameMain.instance.f_ChaCheUIManager.IEShowText(ChaCheStringConfig.GetSuccessLoadMessage(f_index, f_Boxes.Length-f_index), ChaCheGameMain.instance.f_ChaChePlayer.f_NoneTime, ChaCheGameMain.instance.f_ChaChePlayer.f_LoadTime));
        }
    }
    /// <summary>
    /// 等待动画结束
    /// </summary>
    private IEnumerator IEWaitAnimationOver(int _index) {
        // Skips one frame first. This coroutine starts before PlayChaCheAnimation starts the clip
        // during the same click, so isPlaying would still be false on the first check.
        yield return null;
        while (ChaCheGameMain.instance.f_ChaChePlayer.f_animation.isPlaying) {
            yield return null;
        }
        f_Boxes[_index].SetActive(true);
    }
}
