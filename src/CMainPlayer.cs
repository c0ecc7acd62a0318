/*
 * Drives the player's car and reports its progress. External input calls SetSpeedUpRate,
 * SetBreakRate and ChangeRace. While CGameMgr.bInput is set, FixedUpdate integrates speed for the
 * current state, clamps it, moves the car along world +z and sideways, and ticks the fast-lane
 * countdown; Update pushes progress, speed and time to the game-info UI and picks the engine clip.
 * A lane change records the prior state, flips m_emRaceState at once through CheckRace, and
 * restores the prior state when Move has spent the sideways budget. In the fast lane a
 * TIMER-second countdown runs, and when it expires a return to the normal lane is requested.
 */
using UnityEngine;
using UnityEngine.UI;

public class CMainPlayer : MonoBehaviour
{
    /// <summary>
    /// emS_Max is the idle value after InitPos; UpdateState neither speeds up nor brakes in it, nor
    /// in Turn.
    /// </summary>
    public enum EM_State
    {
        emS_Default = 0,

        emS_SpeedUp = 1,

        emS_BreakSlowly = 2,

        emS_BreakFast = 3,

        emS_Turn = 4,

        emS_Max = 5,
    }

    [HideInInspector]
    public float m_fHorSpeed = 10;

    /// <summary>
    /// Start fills the three accelerations from the global table. A later SetAttr replaces them,
    /// while a SetAttr called before Start would be overwritten.
    /// </summary>
    private float m_fAccelerationSpeedup;

    private float m_fAccelerationBreakSlowly;

    private float m_fAccelerationBreakFast;


    /// <summary>
    /// Top speed in m/s; SetAttr converts it from km/h.
    /// </summary>
    [HideInInspector]
    public float m_fMaxSpeed = 5;

    private float m_fCurSpeed;

    /// <summary>
    /// Sideways distance left in a lane change; CheckRace refills it, Move drains it and OverLogick
    /// zeroes it.
    /// </summary>
    private float m_fTurnDis = CommonDefine.TURNDIS;

    /// <summary>
    /// -1 moves toward -x into the fast lane, +1 back to the normal lane, 0 when not turning.
    /// </summary>
    private float m_fTurnLerp;

    private EM_State m_emCurState = EM_State.emS_Max;

    /// <summary>
    /// Both rates are clamped to [0, 1] and scale their accelerations; each keeps its value while
    /// the other state is active.
    /// </summary>
    private float m_fSpeedupRate = 1;

    private float m_fBreakRate = 1;

    /// <summary>
    /// Seconds the car may stay in the fast lane before CheckTimer asks for the normal lane.
    /// </summary>
    private const float TIMER = 10f;

    public EM_RaceState m_emRaceState = EM_RaceState.emRS_Normal;
    /// <summary>
    /// PlaySound picks these clips by km/h band; clip_40_60 covers speeds above 40 up to 80 km/h.
    /// </summary>
    public AudioClip clip_0_40;
    public AudioClip clip_40_60;
    public AudioClip clip_60_140;
    public AudioClip clip_140_160;
    public AudioClip clip_160_200;
    public AudioClip clip_Break;
    public AudioClip clip_Start;
    public AudioClip clip_Stay;

    /// <summary>
    /// Looping engine source. PlaySound creates it at the first standstill, and the moving bands
    /// play nothing until it exists.
    /// </summary>
    private AudioSource pSource;
    private AudioSource pSourceStart;

    private bool bTimer = false;

    private float fTimerStart = 0f;

    public Slider timerSlider;

    /// <summary>
    /// Run time in seconds, accumulated only in frames where input is enabled.
    /// </summary>
    private float fGameTime = 0;

    private bool bHasTrafficLight;

    private CTrafficLight pTrafficLight;


    /// <summary>
    /// State restored when a lane change ends; SetState records it only when entering Turn.
    /// </summary>
    private EM_State emTurnBefore = EM_State.emS_Max;

    private int iRaceRank;

    private int iGodScore = 0;

    private UINode_GameInfo pGameInfo = null;

    /// <summary>
    /// Set while the car is stopped, so the start clip plays once when it pulls away.
    /// </summary>
    private bool bStay;
    void Start()
    {
        m_fAccelerationSpeedup = CTBLInfo.Inst.GetGlobalValue(EM_Global.emG_AccelerationSpeedup);
        m_fAccelerationBreakSlowly = CTBLInfo.Inst.GetGlobalValue(EM_Global.emG_AccelerationBreakSlow);
        m_fAccelerationBreakFast = CTBLInfo.Inst.GetGlobalValue(EM_Global.emG_AccelerationBreakFast);
    }

    public int RaceRank
    {
        get
        {
            return iRaceRank;
        }
        set
        {
            iRaceRank = value;
        }
    }

    public int GodScore
    {
        get
        {
            return iGodScore;
        }
        set
        {
            iGodScore = value;
        }
    }

    public bool HasTrafficLight
    {
        get
        {
            return bHasTrafficLight;
        }
        set
        {
            bHasTrafficLight = value;
        }
    }

    /// <summary>
    /// Assigning a light also makes HasTrafficLight true exactly when the light is non-null.
    /// </summary>
    public CTrafficLight TrafficLight
    {
        get
        {
            return pTrafficLight;
        }
        set
        {
            pTrafficLight = value;
            HasTrafficLight = pTrafficLight != null;
        }
    }

    void Update()
    {
        if (CGameMgr.Instance.bInput)
        {
            UpdateGameData();
        }
    }

    /// <summary>
    /// Progress is the distance along z from the main car's start point over the total race
    /// distance, so 250 of 1000 gives 0.25. The first call only fetches the UI node, and values
    /// show from the next frame. Time is sent in whole milliseconds.
    /// </summary>
    private void UpdateGameData()
    {
        fGameTime += Time.deltaTime;
        float fCurDis = transform.position.z - CSceneMgr.Instance.vecStartPoint_MainCar.z;

        if (pGameInfo == null)
        {
            pGameInfo = UIMgr.Instance.GetUI(EM_UINode.emUI_GameInfo) as UINode_GameInfo;
        }
        else
        {
            pGameInfo.SetProgress(fCurDis / CTBLInfo.Inst.GetGlobalValue(EM_Global.emG_TotalRaceDis));
            pGameInfo.SetSpeed(m_fCurSpeed, m_fMaxSpeed);
            pGameInfo.SetTime((int)(fGameTime * 1000));
        }

        PlaySound();


    }

    public void RestGameTime()
    {
        fGameTime = 0;

    }

    /// <summary>
    /// Milliseconds, the same unit the UI receives.
    /// </summary>
    public float GetGameTime()
    {
        return fGameTime * 1000f;
    }

    public float GetCurDis()
    {
        float fCurDis = transform.position.z - CSceneMgr.Instance.vecStartPoint_MainCar.z;
        return fCurDis;
    }


    /// <summary>
    /// Acts only when the direction fits the lane. -1 from Normal switches to Fast and starts the
    /// countdown at TIMER; +1 from Fast switches to Normal and stops it. The lane flag changes when
    /// the turn begins.
    /// </summary>
    private void CheckRace(float fLerp)
    {

        if (m_emRaceState == EM_RaceState.emRS_Normal)
        {
            if (fLerp == -1)
            {
                m_fTurnDis = CommonDefine.TURNDIS;
                m_emRaceState = EM_RaceState.emRS_Fast;

                bTimer = true;
                fTimerStart = TIMER;
            }
        }
        else if (m_emRaceState == EM_RaceState.emRS_Fast)
        {
            if (fLerp == 1)
            {
                m_fTurnDis = CommonDefine.TURNDIS;
                m_emRaceState = EM_RaceState.emRS_Normal;

                bTimer = false;
            }
        }
    }

    /// <summary>
    /// On first activation the slider is shown and filled. Each step it shows the remaining seconds
    /// before the decrement; at zero or below the countdown stops and CGameMgr.ChangeRace is asked
    /// for the normal lane.
    /// </summary>
    private void CheckTimer(float fDelta)
    {
        if (bTimer)
        {
            if (!timerSlider.gameObject.activeInHierarchy)
            {
                timerSlider.gameObject.SetActive(true);
                timerSlider.value = timerSlider.maxValue;
            }

            timerSlider.value = fTimerStart;

            fTimerStart -= fDelta;
            if (fTimerStart <= 0)
            {
                bTimer = false;
                CGameMgr.Instance.ChangeRace(EM_RaceState.emRS_Normal);
            }
        }
    }

    /// <summary>
    /// ChangeRace refuses to start a turn during a turn, so on that path emTurnBefore never holds
    /// Turn.
    /// </summary>
    private void SetState(EM_State emState)
    {
        if (emState == EM_State.emS_Turn)
        {
            emTurnBefore = m_emCurState;
        }
        EndState(m_emCurState);
        m_emCurState = emState;
        StartState(m_emCurState);
    }

    private void StartState(EM_State emState)
    {
        switch (emState)
        {
            case EM_State.emS_SpeedUp:
                break;
            case EM_State.emS_BreakSlowly:
                // Entering either brake state plays the brake clip once.
                CAudioManager.Inst.Play2DSound(clip_Break);
                break;
            case EM_State.emS_BreakFast:
                CAudioManager.Inst.Play2DSound(clip_Break);
                break;
            case EM_State.emS_Turn:
                break;
            default:
                break;
        }
    }

    private void EndState(EM_State emState)
    {
        switch (emState)
        {
            case EM_State.emS_SpeedUp:
                break;
            case EM_State.emS_BreakSlowly:
                break;
            case EM_State.emS_BreakFast:
                break;
            case EM_State.emS_Turn:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Default coasts down at the slow braking rate, while Turn and emS_Max keep the speed.
    /// Example: acceleration 2.78 with rate 0.5 at a 0.02 s step adds about 0.028.
    /// </summary>
    private void UpdateState()
    {
        switch (m_emCurState)
        {
            case EM_State.emS_Default:
                m_fCurSpeed -= m_fAccelerationBreakSlowly * m_fBreakRate  * Time.fixedDeltaTime;
                break;
            case EM_State.emS_SpeedUp:
                m_fCurSpeed += m_fAccelerationSpeedup * m_fSpeedupRate * Time.fixedDeltaTime;
                break;
            case EM_State.emS_BreakSlowly:
                m_fCurSpeed -= m_fAccelerationBreakSlowly * m_fBreakRate * Time.fixedDeltaTime;
                break;
            case EM_State.emS_BreakFast:
                m_fCurSpeed -= m_fAccelerationBreakFast * m_fBreakRate * Time.fixedDeltaTime;
                break;
            default:
                break;
        }

        m_fCurSpeed = Mathf.Clamp(m_fCurSpeed, 0.0f, m_fMaxSpeed);

        Move(Time.fixedDeltaTime);
    }

    private void FixedUpdate()
    {
        if (CGameMgr.Instance.bInput)
        {
            UpdateState();
        }
    }

    /// <summary>
    /// Uses the same lateral clipping as the AI car: the last step is cut to the remaining budget
    /// with its sign kept, then the pre-turn state returns.
    /// </summary>
    private void Move(float fDelta)
    {
        float fDis = m_fCurSpeed * fDelta;

        Vector3 vecRight = Vector3.right;
        float fRight = 0;
        float fHorDis = 0;

        fRight = m_fHorSpeed * m_fTurnLerp;
        fHorDis = fRight * fDelta;

        if (Mathf.Abs(fHorDis) > m_fTurnDis)
        {
            fHorDis = m_fTurnDis * (fHorDis / Mathf.Abs(fHorDis));
            m_fTurnDis = 0.0f;
            m_fTurnLerp = 0;
            // Restores the state held before the turn, which is emS_Max if the turn started from
            // idle.
            SetState(emTurnBefore);
        }
        else
        {
            m_fTurnDis -= Mathf.Abs(fHorDis);
        }

        transform.position += Vector3.forward * fDis + Vector3.right * fHorDis;

        // The countdown advances in fixed steps, so it runs only while FixedUpdate calls
        // UpdateState under bInput.
        CheckTimer(fDelta);
    }


    /// <summary>
    /// Resets a run. The state is assigned directly, without EndState or StartState, so no brake
    /// clip plays. It also returns to the normal lane with the countdown off, stops the engine
    /// sound and hides the slider.
    /// </summary>
    public void InitPos(Vector3 vecPos)
    {
        transform.position = vecPos;
        fGameTime = 0;

        m_fCurSpeed = 0;
        m_emCurState = EM_State.emS_Max;
        emTurnBefore = EM_State.emS_Max;

        m_emRaceState = EM_RaceState.emRS_Normal;
        bTimer = false;
        fTimerStart = 0.0f;

        if (pSource != null)
        {
            pSource.Stop();
        }
        timerSlider.gameObject.SetActive(false);

    }

    /// <summary>
    /// Inputs are in km/h. fAcce 10 gives 100 / 10 / 3.6 ≈ 2.78 m/s², so it acts as the seconds
    /// taken to reach 100 km/h. fMaxSpd 180 gives 50 m/s. fControl 30 gives 2 * 100 / 3.6 ≈ 55.6
    /// for fast braking, and slow braking is half of that, ≈ 27.8.
    /// </summary>
    public void SetAttr(float fAcce, float fMaxSpd, float fControl)
    {
        m_fAccelerationSpeedup = 100 / fAcce / 3.6f;

        m_fMaxSpeed = fMaxSpd / 3.6f;

        m_fAccelerationBreakFast = Mathf.Abs(fControl / 15f) * 100f/ 3.6f;

        m_fAccelerationBreakSlowly = m_fAccelerationBreakFast / 2;
    }

    /// <summary>
    /// At zero speed clip_Stay loops; once moving, clip_Start plays once after a stop and an engine
    /// clip is chosen by km/h band. A clip restarts only if it differs from the current one or has
    /// stopped, and only the lowest band sets loop.
    /// </summary>
    private void PlaySound()
    {
        if (m_fCurSpeed <= 0)
        {
            bStay = true;
            if (pSource != null)
            {
                if (!object.Equals(pSource.clip, clip_Stay) || !pSource.isPlaying)
                {
                    pSource.clip = clip_Stay;
                    pSource.gameObject.SetActive(true);
                    pSource.Play();
                }
            }
            else
            {
                // The first standstill creates the engine source through CAudioManager; later
                // standstills reuse it.
                pSource = CAudioManager.Inst.Play2DSound(clip_Stay);
            }
        }
        else
        {
            if(bStay)
            {
                CAudioManager.Inst.Play2DSound(clip_Start);
                bStay = false;
            }

            if (m_fCurSpeed * 3.6f <= 40f)
            {//start
                if (pSource != null)
                {
                    if (!object.Equals(pSource.clip, clip_0_40) || !pSource.isPlaying)
                    {
                        pSource.clip = clip_0_40;
                        pSource.loop = true;
                        pSource.gameObject.SetActive(true);
                        pSource.Play();
                    }
                }

            }
            else if (m_fCurSpeed * 3.6f <= 80f)
            { //mid start
                if (pSource != null)
                {
                    if (!object.Equals(pSource.clip, clip_40_60) || !pSource.isPlaying)
                    {
                        pSource.clip = clip_40_60;
                        pSource.gameObject.SetActive(true);
                        pSource.Play();
                    }
                }

            }
            else if (m_fCurSpeed * 3.6f <= 140f)
            { //mid mid
                if (pSource != null)
                {
                    if (!object.Equals(pSource.clip, clip_60_140) || !pSource.isPlaying)
                    {
                        pSource.clip = clip_60_140;
                        pSource.gameObject.SetActive(true);
                        pSource.Play();
                    }
                }

            }
            else if (m_fCurSpeed * 3.6f <= 160f)
            {  //mid end
                if (pSource != null)
                {
                    if (!object.Equals(pSource.clip, clip_140_160) || !pSource.isPlaying)
                    {
                        pSource.clip = clip_140_160;
                        pSource.gameObject.SetActive(true);
                        pSource.Play();
                    }
                }

            }
            else //end 
            {
                if (pSource != null)
                {
                    if (!object.Equals(pSource.clip, clip_160_200) || !pSource.isPlaying)
                    {
                        pSource.clip = clip_160_200;
                        pSource.gameObject.SetActive(true);
                        pSource.Play();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deactivating the source's object silences the engine. With m_fTurnDis at zero, a turn in
    /// progress ends at the next Move with no further sideways motion.
    /// </summary>
    public void OverLogick()
    {
        if (pSource != null)
        {
            pSource.loop = false;
            pSource.gameObject.SetActive(false);
        }

        m_fTurnDis = 0f; // 屏蔽换道

    }

    /// <summary>
    /// 获得当前车速
    /// </summary>
    public float GetCurSpeed()
    {
        return m_fCurSpeed;
    }

    /// <summary>
    /// Distance along z to the current light, negative if the light is behind; -1 is also returned
    /// when there is no light.
    /// </summary>
    public float GetNextTrafficLightDis()
    {
        if (HasTrafficLight)
        {
            return TrafficLight.gameObject.transform.position.z - transform.position.z;
        }
        return -1f;
    }

    public bool IsRedLight()
    {
        return HasTrafficLight && TrafficLight.GetIsRed();
    }

    public bool IsGreenLight()
    {
        return HasTrafficLight && !TrafficLight.GetIsRed();
    }

    /// <summary>
    /// Both time getters return the same remaining time, so callers check IsRedLight or
    /// IsGreenLight first; -1 means there is no light.
    /// </summary>
    public float GetRedLightLefttime()
    {
        return HasTrafficLight ? TrafficLight.GetTimeLeft() : -1f;
    }

    public float GetGreenLightLefttime()
    {
        return HasTrafficLight ? TrafficLight.GetTimeLeft() : -1f;
    }


    public bool GetInNormalRace()
    {
        return m_emRaceState == EM_RaceState.emRS_Normal;
    }

    public bool GetInFastRace()
    {
        return m_emRaceState == EM_RaceState.emRS_Fast;
    }

    /// <summary>
    /// Ignored during a lane change. Repeated calls while already speeding up only update the rate,
    /// and switching state leaves the brake rate as it was.
    /// </summary>
    public void SetSpeedUpRate(float fRate)
    {
        if (m_emCurState == EM_State.emS_Turn)
        {
            Debug.Log("当前正在换道");
            return;
        }
        m_fSpeedupRate = fRate;
        m_fSpeedupRate = Mathf.Clamp(m_fSpeedupRate, 0.0f, 1.0f);
        if (m_emCurState != EM_State.emS_SpeedUp)
        {
            SetState(EM_State.emS_SpeedUp);
        }
    }

    /// <summary>
    /// Mirrors SetSpeedUpRate for BreakFast; the brake clip plays only when the state actually
    /// changes.
    /// </summary>
    public void SetBreakRate(float fRate)
    {

        if (m_emCurState == EM_State.emS_Turn)
        {
            Debug.Log("当前正在换道");
            return;
        }

        m_fBreakRate = fRate;
        m_fBreakRate = Mathf.Clamp(m_fBreakRate, 0.0f, 1.0f);
        if (m_emCurState != EM_State.emS_BreakFast)
        {
            SetState(EM_State.emS_BreakFast);
        }
    }

    /// <summary>
    /// The slider is hidden even when the request is refused, and requests for the current lane are
    /// ignored. SetState comes before m_fTurnLerp is set, so emTurnBefore captures the state held
    /// before the turn.
    /// </summary>
    public void ChangeRace(EM_RaceState emRace)
    {
        timerSlider.gameObject.SetActive(false);

        if (m_emCurState == EM_State.emS_Turn)
        {
            Debug.Log("当前正在换道");
            return;
        }

        if (emRace == EM_RaceState.emRS_Normal)
        {
            if (m_emRaceState == EM_RaceState.emRS_Normal)
            {
                Debug.Log("当前车道为行车道");
                return;
            }

            SetState(EM_State.emS_Turn);
            m_fTurnLerp = 1;
            CheckRace(m_fTurnLerp);
        }
        else if (emRace == EM_RaceState.emRS_Fast)
        {
            if (m_emRaceState == EM_RaceState.emRS_Fast)
            {
                Debug.Log("当前车道为超车道");
                return;
            }

            SetState(EM_State.emS_Turn);
            m_fTurnLerp = -1;
            CheckRace(m_fTurnLerp);
        }
    }
}
