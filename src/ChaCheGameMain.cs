/*
 * Holds the minigame's shared state and exposes it through the static instance set in Awake, which
 * is how ChaChePlayer, GetBox, PutBox and ChaCheUIManager reach one another. Init sizes four
 * boundary walls from f_PlayArea and starts with f_IsGame and f_IsPause both true, so input is
 * blocked until ChaCheUIManager clears the pause. When PutBox sees the last box delivered, it
 * clears f_IsGame and starts IEYunShuCheLeave. That coroutine waits out the stay time, then drives
 * f_YunShuChe forward while speeding it up and fading its audio, and finally deactivates it.
 * BacktoWorkSpace and quitGame change scenes through FadeTransition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ElraVex;

/// <summary>
/// 叉车游戏的主类
/// </summary>
public class ChaCheGameMain : MonoBehaviour {
    /// <summary>
    /// 叉车游戏主类
    /// </summary>
    public static ChaCheGameMain instance;
    [Tooltip("运输车离开的总时间"), Header("运输车")]
    /// <summary>
    /// 运输车离开的总时间
    /// </summary>
    public float f_YunShuCheLeaveTime;
    [Tooltip("运输车停留时间")]
    /// <summary>
    /// 运输车停留时间
    /// </summary>
    public float f_YunShuCheStayTime;
    [Tooltip("运输车速度")]
    /// <summary>
    /// 运输车速度
    /// </summary>
    public float f_YunShuCheSpeed;
    /// <summary>
    /// 运输车
    /// </summary>
    public GameObject f_YunShuChe;
    /// <summary>
    /// 运输车的动画组件
    /// </summary>
    public Animation f_YunShuCheAnimation;
    /// <summary>
    /// 运输车的音源
    /// </summary>
    public AudioSource f_AudioSource;
    /// <summary>
    /// 等待器
    /// </summary>
    private WaitForSeconds f_Wait;
    /// <summary>
    /// 叉车游戏的对象
    /// </summary>
    public ChaChePlayer f_ChaChePlayer;
    /// <summary>
    /// 叉车游戏UI管理类
    /// </summary>
    public ChaCheUIManager f_ChaCheUIManager;
    /// <summary>
    /// 得到箱子类
    /// </summary>
    public GetBox f_GetBox;
    /// <summary>
    /// 放下箱子类
    /// </summary>
    public PutBox f_PutBox;
    [Tooltip("游玩区域大小")]
    /// <summary>
    /// 游玩区域大小
    /// </summary>
    public Vector2 f_PlayArea;
    /// <summary>
    /// 叉车游戏是否在进行中
    /// </summary>
    public bool f_IsGame;
    /// <summary>
    /// 叉车游戏是否暂停
    /// </summary>
    public bool f_IsPause;
    /// <summary>
    /// 区域墙壁
    /// </summary>
    public Transform[] f_AreaWalls;
    /// <summary>
    /// Tick length in seconds for IEYunShuCheLeave; the same value builds f_Wait, so each loop pass
    /// subtracts the time it just waited.
    /// </summary>
    private float f_T=0.02f;

    private void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        Init();
        ConfirmTargetIsNotNull();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init() {
        f_Wait = new WaitForSeconds(f_T);
        f_IsGame = true;
        // The game starts paused: ChaChePlayer ignores input until ChaCheUIManager.OnGuideBtnClick
        // hides the instructions and clears this flag.
        f_IsPause = true;
        ConfirmPlayArea();
    }

    /// <summary>
    /// 确保目标不为空
    /// </summary>
    private void ConfirmTargetIsNotNull() {
        if (!f_YunShuChe) {
            Debug.LogError("运输车为空！");
        }
        if (!f_YunShuCheAnimation) {
            Debug.LogError("运输车动画为空！");
        }
        if (!f_AudioSource) {
            Debug.LogError("音源为空！");
        }
        if (!f_ChaChePlayer) {
            Debug.LogError("叉车游戏对象为空！");
        }
        if (!f_ChaCheUIManager) {
            Debug.LogError("叉车UI控制为空！");
        }
        if (!f_GetBox) {
            Debug.LogError("得到箱子类为空！");
        }
        if (!f_PutBox) {
            Debug.LogError("放下箱子类为空！");
        }
        if (f_AreaWalls.Length != 4) {
            Debug.LogError("游戏区域墙壁数不准确！");
        }
    }

    /// <summary>
    /// 确认区域范围
    /// </summary>
    private void ConfirmPlayArea() {
        // Walls 0 and 1 are stretched along local z to f_PlayArea.x and offset on z by
        // ±f_PlayArea.y/2. Walls 2 and 3 are stretched along local x to f_PlayArea.y and offset on
        // x by ±f_PlayArea.x/2. For (20, 10), walls 0 and 1 get z scale 20 at z = ±5.
        f_AreaWalls[0].localScale = new Vector3(1, 5, f_PlayArea.x);
        f_AreaWalls[0].localPosition = new Vector3(0, 1, f_PlayArea.y / 2f);
        f_AreaWalls[1].localScale = new Vector3(1, 5, f_PlayArea.x);
        f_AreaWalls[1].localPosition = new Vector3(0, 1, -f_PlayArea.y / 2f);
        f_AreaWalls[2].localScale = new Vector3(f_PlayArea.y, 5, 1);
        f_AreaWalls[2].localPosition = new Vector3(-f_PlayArea.x / 2f, 1, 0);
        f_AreaWalls[3].localScale = new Vector3(f_PlayArea.y, 5, 1);
        f_AreaWalls[3].localPosition = new Vector3(f_PlayArea.x / 2f, 1, 0);
    }

    /// <summary>
    /// 运输车离开
    /// </summary>
    public IEnumerator IEYunShuCheLeave() {
        // Counts down from f_YunShuCheLeaveTime. With leave 10 and stay 4, nothing moves until
        // timer drops to 6, and the vehicle then drives for the remaining 6 seconds.
        float timer = f_YunShuCheLeaveTime;
        bool isLeave = false;
        f_AudioSource.Play();
        while (!isLeave) {
            yield return f_Wait;
            timer -= f_T;
            //运输车在停留后离开
            if (timer <= f_YunShuCheLeaveTime - f_YunShuCheStayTime) {
                ControlYunShuCheLeave(timer);
                if (timer <= 0) {
                    isLeave = true;
                    f_YunShuChe.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 控制运输车离开
    /// </summary>
    /// <param name="timer">计时器</param>
    private void ControlYunShuCheLeave(float timer) {
        f_YunShuCheAnimation.playAutomatically = true;
        // Each tick moves f_T times the speed along the vehicle's forward and then raises the
        // speed by f_T, so it accelerates by about one unit per second each second;
        // f_YunShuCheSpeed keeps the raised value afterwards.
        f_YunShuChe.transform.position += f_YunShuChe.transform.forward * f_T * f_YunShuCheSpeed;
        f_YunShuCheSpeed += f_T;
        // Volume falls linearly from 1 when driving starts to 0 at departure; with leave 10 and
        // stay 4, timer 3 gives 3 / 6 = 0.5.
        f_AudioSource.volume = timer / (f_YunShuCheLeaveTime - f_YunShuCheStayTime);
    }

    #region 退出游戏
    /// <summary>
    /// 退出游戏
    /// </summary>
    private bool isQuit;
    private void quitGame()
    {
        if (isQuit)
        {
            return;
        }

        // Repeat calls return early, so only one scene transition is ever started.
        isQuit = true;
        //退出游戏
        FadeTransition.instance.transitionScene("MainPlayer", 0.5f, 0.5f);
    }
    #endregion

    private void OnDestroy()
    {
    }
    /// <summary>
    /// 重写返回按钮，
    /// </summary>
    public void BacktoWorkSpace()
    {
        FadeTransition.instance.transitionScene("WorkSpace", 0.5f, 0.5f);
    }
}
