/*
 * Holds the pickup pile. Its children are the boxes, all shown at Start, and each successful
 * IsGetTheBox call from ChaChePlayer hides the next one in child order. A pickup counts only when
 * ChaChePlayer.f_ChaZi is within f_LimitDistance of this object's position and boxes remain.
 */
using UnityEngine;

/// <summary>
/// 得到箱子类
/// </summary>
public class GetBox : MonoBehaviour
{
    /// <summary>
    /// 箱子数组
    /// </summary>
    private GameObject[] f_Boxes;
    /// <summary>
    /// 下标
    /// </summary>
    private int f_index;
    [Tooltip("装载限制距离")]
    /// <summary>
    /// 得到的限制距离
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
            f_Boxes[i].SetActive(true);
        }
    }
    /// <summary>
    /// 确保不为空
    /// </summary>
    private void ConfirmTargetIsNotNull() {
        // These checks only log; play continues with whatever number of children exists.
        if (f_Boxes.Length != 5) {
            Debug.LogError("箱子数组长度不对！");
        }
        if (transform.childCount !=5) {
            Debug.LogError("子子物体长度不对！");
        }
    }
    /// <summary>
    /// 是否获得到了箱子
    /// </summary>
    /// <returns></returns>
    public bool IsGetTheBox() {
        if (Vector3.Distance(ChaCheGameMain.instance.f_ChaChePlayer.f_ChaZi.transform.position, transform.position) <= f_LimitDistance) {
            // Once f_index reaches the child count the pile is empty, and further calls return
            // false even when in range.
            if (f_index < f_Boxes.Length) {
                GetTheBox();
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// 得到箱子
    /// </summary>
    private void GetTheBox() {
        f_Boxes[f_index].SetActive(false);
        f_index ++;
    }
}
