/*
 * Drives the player vehicle. Each Update, unless ChaCheGameMain.instance.f_IsPause is set or
 * f_animation is playing, vertical input moves it along its forward, horizontal input turns it and
 * f_FangXiangPan, and the engine source plays or stops with the input. Clicks on the two lever
 * EventTriggers must alternate, because f_IsUp lets the raise lever fire only when lowered and the
 * lower lever only when raised. Each accepted click asks GetBox (when empty) or PutBox (when
 * carrying) through ControlBoxes, shows a tip through ChaCheUIManager, and plays one of six clips
 * chosen from the carry state before and after the click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 叉车游戏的对象
/// </summary>
public class ChaChePlayer : MonoBehaviour {
    [Header("叉车移动属性")]
    [Tooltip("叉车旋转速度")]
    /// <summary>
    /// 叉车旋转速度
    /// </summary>
    public float f_RotateSpeed;
    [Tooltip("叉车移动速度")]
    /// <summary>
    /// 叉车移动速度
    /// </summary>
    public float f_MoveSpeed;
    /// <summary>
    /// 左右
    /// </summary>
    private float y;
    /// <summary>
    /// 上下
    /// </summary>
    private float z;
    /// <summary>
    /// 是否在移动
    /// </summary>
    private bool f_IsMoving;
    /// <summary>
    /// 方向盘
    /// </summary>
    public GameObject f_FangXiangPan;
    /// <summary>
    /// 升的操纵杆
    /// </summary>
    public GameObject f_UpCaoZongGan;
    /// <summary>
    /// 降的操纵杆
    /// </summary>
    public GameObject f_DownCaoZongGan;
    /// <summary>
    /// 是否上升
    /// </summary>
    private bool f_IsUp;
    /// <summary>
    /// Local Euler angles given to f_UpCaoZongGan when the raise lever is clicked; the matching
    /// Down angle is set on it when the lower lever is clicked.
    /// </summary>
    [Header("升降操纵杆属性")]
    [Tooltip("升操纵杆抬起的角度")]
    /// <summary>
    /// 升操纵杆抬起的角度
    /// </summary>
    public Vector3 f_UPCaoZongGanUpAngle;
    [Tooltip("升操纵杆落下的角度")]
    /// <summary>
    /// 升操纵杆落下的角度
    /// </summary>
    public Vector3 f_UPCaoZongGanDownAngle;
    [Tooltip("降操纵杆抬起的角度")]
    /// <summary>
    /// 降操纵杆抬起的角度
    /// </summary>
    public Vector3 f_DownCaoZongGanUpAngle;
    [Tooltip("降操纵杆落下的角度")]
    /// <summary>
    /// 降操纵杆落下的角度
    /// </summary>
    public Vector3 f_DownCaoZongGanDownAngle;
    [Tooltip("升杆的EvnetTrigger")]
    /// <summary>
    /// 升杆的点击事件
    /// </summary>
    public EventTrigger f_UPCaoZongGanEventTrigger;
    [Tooltip("降杆的EvnetTrigger")]
    /// <summary>
    /// 降杆的点击事件
    /// </summary>
    public EventTrigger f_DownCaoZongGanEventTrigger;
    /// <summary>
    /// 叉子的杆
    /// </summary>
    public Transform f_ChaZi;
    /// <summary>
    /// 是否已经抓到过
    /// </summary>
    private bool f_WasGettingBox;
    /// <summary>
    /// 是否抓到过箱子
    /// </summary>
    private bool f_IsGettingBox;
    [Header("音效属性")]
    [Tooltip("引擎音源")]
    /// <summary>
    /// 叉车音源
    /// </summary>
    public AudioSource f_AudioSource;
    [Tooltip("熄火音源")]
    /// <summary>
    /// 叉车音源OneShot
    /// </summary>
    public AudioSource f_AudioSourceOneShot;
    [Tooltip("控制操纵杆的音效")]
    /// <summary>
    /// 抬起放下音效
    /// </summary>
    public AudioClip f_CaoZongGanClip;
    [Tooltip("关闭时的音效")]
    /// <summary>
    /// 关闭时的音效
    /// </summary>
    public AudioClip f_TurnOffClip;
    [Header("动画")]
    /// <summary>
    /// 条件动画
    /// </summary>
    public Animation f_animation;
    /// <summary>
    /// The z angle of f_FangXiangPan at full horizontal input. The angle is set directly from
    /// input, not accumulated, so the model returns to zero as input returns to zero.
    /// </summary>
    [Header("方向盘属性")]
    [Tooltip("方向盘转动角度限制")]
    /// <summary>
    /// 方向盘转动角度限制
    /// </summary>
    public float f_FangXiangPanRotateLimit = 180;
    /// <summary>
    /// Seconds the distance warning stays up. PutBox also uses this as the display time for its
    /// progress and finish messages.
    /// </summary>
    [Header("提示属性")]
    [Tooltip("其余信息的提示时间")]
    /// <summary>
    /// 计数类型的提示时间点
    /// </summary>
    public float f_NoneTime = 0.5f;
    /// <summary>
    /// Seconds the loading and unloading tips stay up, and the delay PutBox applies before showing
    /// its own message.
    /// </summary>
    [Tooltip("装载信息的提示时间")]
    /// <summary>
    /// 装载类型的提示时间点
    /// </summary>
    public float f_LoadTime = 3f;

    void Start () {
        Init();
        ConfirmTargetIsNotNull();
    }

    void Update () {
        // While paused, the engine source is paused and no input is read, so the vehicle stays
        // where it is.
        if (ChaCheGameMain.instance.f_IsPause) {
            f_AudioSource.Pause();
            return;
        }
        //动画没有播放时才发生控制
        if (!f_animation.isPlaying) {
            ControlChaCheMove();
            ControlChaCheRotate();
            PlayRunAudio(y, z);
        }
    }
    private void LateUpdate() {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init() {
        f_IsMoving = false;
        AddClickEventTrigger(f_UPCaoZongGanEventTrigger, ControlUpCaoZongGan);
        AddClickEventTrigger(f_DownCaoZongGanEventTrigger, ControlDownCaoZongGan);
    }

    /// <summary>
    /// 确认目标不为空
    /// </summary>
    private void ConfirmTargetIsNotNull() {
        if (!f_FangXiangPan) {
            Debug.LogError("方向盘为空！");
        }
        if (!f_UpCaoZongGan) {
            Debug.LogError("升杆为空！");
        }
        if (!f_DownCaoZongGan) {
            Debug.LogError("降杆为空！");
        }
        if (!f_UPCaoZongGanEventTrigger) {
            Debug.LogError("升杆的EvnetTrigger为空！");
        }
        if (!f_DownCaoZongGanEventTrigger) {
            Debug.LogError("降杆的EvnetTrigger为空！");
        }
        if (!f_AudioSource) {
            Debug.LogError("引擎音源为空！");
        }
        if (!f_AudioSourceOneShot) {
            Debug.LogError("熄火音源为空！");
        }
        if (!f_CaoZongGanClip) {
            Debug.LogError("控制操纵杆的音效为空！");
        }
        if (!f_TurnOffClip) {
            Debug.LogError("关闭时的音效为空！");
        }
        if (!f_animation) {
            Debug.LogError("叉车动画为空！");
        }
    }

    /// <summary>
    /// 控制叉车移动
    /// </summary>
    private void ControlChaCheMove() {
        z = Input.GetAxis("Vertical");
        // Input axes run from -1 to 1, so full input covers f_MoveSpeed units per second and
        // negative input reverses.
        transform.localPosition += transform.forward * z * Time.deltaTime * f_MoveSpeed;
    }
    /// <summary>
    /// 控制叉车旋转
    /// </summary>
    private void ControlChaCheRotate() {
        y = Input.GetAxis("Horizontal");
        ControlFangXiangPanRotate(y);
        Vector3 temp = transform.localEulerAngles;
        // Turns f_RotateSpeed degrees a second at full stick, whatever the frame rate.
        temp.y += y * Time.deltaTime * f_RotateSpeed;
        transform.localEulerAngles = temp;
    }
    /// <summary>
    /// 方向盘转动
    /// </summary>
    /// <param name="_y">方向盘转动标志</param>
    private void ControlFangXiangPanRotate(float _y) {
        Vector3 temp = f_FangXiangPan.transform.localEulerAngles;
        // Replaces the z angle rather than adding to it, so with a limit of 180 a half input of
        // 0.5 shows 90 degrees.
        temp.z = _y * f_FangXiangPanRotateLimit;
        f_FangXiangPan.transform.localEulerAngles = temp;
    }
    /// <summary>
    /// 控制升杆的动作
    /// </summary>
    public void ControlUpCaoZongGan(BaseEventData data) {
        if (ChaCheGameMain.instance.f_IsPause) {
            return;
        }
        // Fires only when the forks are down and no clip is playing, which keeps raise and lower
        // clicks strictly alternating.
        if (!f_animation.isPlaying && !f_IsUp) {
            f_AudioSource.PlayOneShot(f_CaoZongGanClip);
            f_UpCaoZongGan.transform.localEulerAngles = f_UPCaoZongGanUpAngle;
            f_DownCaoZongGan.transform.localEulerAngles = f_DownCaoZongGanDownAngle;
            f_IsUp = !f_IsUp;
            // ControlBoxes must run before PlayChaCheAnimation, because it stores the old carry
            // state in f_WasGettingBox and sets the new state that the clip choice depends on.
            ControlBoxes();
            PlayChaCheAnimation();
        }
    }
    /// <summary>
    /// 控制降杆的动作
    /// </summary>
    public void ControlDownCaoZongGan(BaseEventData data) {
        if (ChaCheGameMain.instance.f_IsPause) {
            return;
        }
        if (!f_animation.isPlaying && f_IsUp) {
            f_AudioSource.PlayOneShot(f_CaoZongGanClip);
            f_UpCaoZongGan.transform.localEulerAngles = f_UPCaoZongGanDownAngle;
            f_DownCaoZongGan.transform.localEulerAngles = f_DownCaoZongGanUpAngle;
            f_IsUp = !f_IsUp;
            ControlBoxes();
            PlayChaCheAnimation();
        }
    }
    /// <summary>
    /// 控制箱子的得到和释放
    /// </summary>
    private void ControlBoxes() {
        // The previous carry state is saved before the f_IsGame check, so PlayChaCheAnimation
        // still knows whether a box was held even after the game has ended.
        f_WasGettingBox = f_IsGettingBox;
        // After the last delivery f_IsGame is false and f_IsGettingBox is false, so the carry
        // state stays frozen and every later lever click plays a none-to-none clip.
        if (!ChaCheGameMain.instance.f_IsGame) {
            return;
        }
        if (!f_IsGettingBox) {
            //如果现在还没有抓到箱子，则控制箱子，否则控制货车
            f_IsGettingBox = ChaCheGameMain.instance.f_GetBox.IsGetTheBox();
            if (f_IsGettingBox) {
                StartCoroutine(ChaCheGameMain.instance.f_ChaCheUIManager.IEShowText(ChaCheStringConfig.F_LoadingMessage,f_LoadTime));
            }
            else {
                StartCoroutine(ChaCheGameMain.instance.f_ChaCheUIManager.IEShowText(ChaCheStringConfig.F_FarAwayFromTargetMessage, f_NoneTime));
            }
        }
        else {
            // PutBox returns false when the drop succeeded, so false here means the forks are now
            // empty; true keeps the box loaded.
            f_IsGettingBox = ChaCheGameMain.instance.f_PutBox.IsPutTheBox();
            if (!f_IsGettingBox) {
                StartCoroutine(ChaCheGameMain.instance.f_ChaCheUIManager.IEShowText(ChaCheStringConfig.F_UnLoadingMessage, f_LoadTime));
            }
            else {
                StartCoroutine(ChaCheGameMain.instance.f_ChaCheUIManager.IEShowText(ChaCheStringConfig.F_FarAwayFromTargetMessage, f_NoneTime));
            }
        }
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    private void PlayChaCheAnimation() {
        // When now carrying, the up or down have-to-have clip plays whether or not the box was
        // just picked up. When empty, f_WasGettingBox separates a click that just unloaded
        // (have-to-none) from one that held nothing before or after (none-to-none).
        if (f_IsGettingBox) {
            if (f_IsUp) {
                f_animation.Play(ChaCheStringConfig.f_UPHaveToHaveAnimation);
                return;
            }
            f_animation.Play(ChaCheStringConfig.f_DownHaveToHaveAnimation);
            return;
        }
        if (f_IsUp) {
            if (f_WasGettingBox) {
                f_animation.Play(ChaCheStringConfig.f_UPHaveToNoneAnimation);
                return;
            }
            f_animation.Play(ChaCheStringConfig.f_UPNoneToNoneAnimation);
            return;
        }
        if (f_WasGettingBox) {
            f_animation.Play(ChaCheStringConfig.f_DownHaveToNoneAnimation);
            return;
        }
        f_animation.Play(ChaCheStringConfig.f_DownNoneToNoneAnimation);
        return;
    }
    #region 音效
    /// <summary>
    /// 循环播放音源
    /// </summary>
    private void PlayAudioSourceLoop() {
        // Starts the source only when it is not playing, so holding input does not restart the
        // clip every frame.
        if (!f_AudioSource.isPlaying) {
            f_AudioSource.Play();
        }
    }
    /// <summary>
    /// 移动音效播放
    /// </summary>
    /// <param name="_y">上下</param>
    /// <param name="_z">左右</param>
    private void PlayRunAudio(float _y,float _z) {
        // Any nonzero axis counts as moving. When input returns to zero, the engine is paused once
        // and the turn-off clip plays on the second source; f_IsMoving then stops this from
        // repeating on later idle frames.
        if (_y != 0 || _z != 0) {
            f_IsMoving = true;
            PlayAudioSourceLoop();
        }
        else if(f_IsMoving){
            f_AudioSource.Pause();
            if (!ChaCheGameMain.instance.f_IsPause) {
                f_AudioSourceOneShot.PlayOneShot(f_TurnOffClip);
            }
            f_IsMoving = false;
        }
    }
    /// <summary>
    /// 添加点击事件
    /// </summary>
    /// <param name="_eventTrigger">事件触发器</param>
    /// <param name="_click">点击事件的方法</param>
    private void AddClickEventTrigger(EventTrigger _eventTrigger, UnityEngine.Events.UnityAction<BaseEventData> _click) {
        EventTrigger.Entry _operationToControl = new EventTrigger.Entry();//设置射线Trigger类型
        _operationToControl.eventID = EventTriggerType.PointerClick;//设置射线Trigger类型为Click（鼠标点击）
        _operationToControl.callback.AddListener(_click);//添加射线Trigger方法
        // Appends to triggers without removing existing entries, so entries set in the editor
        // still fire as well.
        _eventTrigger.triggers.Add(_operationToControl);//将Trigger设置集合中
    }
    #endregion
}
