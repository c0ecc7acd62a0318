/*
 * Drives an AI traffic car along world +z with a fixed-step state machine. InitData sets the lane
 * and enters SpeedUp; until then the state is emS_Max, which changes no speed. In SpeedUp,
 * TurnCheck casts rays on the AICar layer. A car within OVER_DIS ahead leads to a lane change
 * through CheckRace and the Turn state, or to Break when the side or the target lane is blocked.
 * Move spends the m_fTurnDis sideways budget and returns to SpeedUp when it runs out, Break
 * returns to SpeedUp after fCheckTimer seconds, and touching the MainCar layer ends the game.
 */
using UnityEngine;


public class CAICar : MonoBehaviour
{
    /// <summary>
    /// emS_Max doubles as the "no state yet" value that m_emCurState starts with; StartState,
    /// EndState and UpdateState all treat it like emS_Default.
    /// </summary>
    public enum EM_State
    {
        emS_Default = 0,

        emS_SpeedUp = 1,

        emS_Turn = 2,

        emS_Break = 3,

        emS_Max = 4,
    }

    /// <summary>
    /// Sideways speed set by InitData; Move multiplies it by m_fTurnLerp, so it only has an effect
    /// during a lane change.
    /// </summary>
    public float m_fHorSpeed;

    private float m_fAccelerationSpeedup;

    public float m_fMaxSpeed = 33;

    private float m_fCurSpeed;

    /// <summary>
    /// Sideways distance left in the current lane change; CheckRace refills it to
    /// CommonDefine.TURNDIS and Move drains it by the absolute lateral step.
    /// </summary>
    private float m_fTurnDis = CommonDefine.TURNDIS;

    /// <summary>
    /// Direction of the lane change on x: -1 while moving into the fast lane, +1 back to the normal
    /// lane, 0 when not turning.
    /// </summary>
    private float m_fTurnLerp;

    private EM_AIType m_emType = EM_AIType.emAT_Max;

    /// <summary>
    /// Starts at emS_Max so the first SetState call from InitData ends no real state.
    /// </summary>
    private EM_State m_emCurState = EM_State.emS_Max;

    private const int OVER_DIS = 20;

    /// <summary>
    /// Current lane; CheckRace flips it when a lane change begins, not when the car arrives.
    /// </summary>
    public EM_RaceState m_emRaceState = EM_RaceState.emRS_Normal;

    public CAudioManager.CAudioSlottInfo clipRun;

    // 遇前车超车检测
    private bool bReCheck;

    private float fCheckStart;

    private float fCheckTimer = 3f;

    // Start is called before the first frame update
    void Start()
	{

    }

	// Update is called once per frame
	void Update()
    {


    }

    /// <summary>
    /// Ends the old state before starting the new one, so re-entering Break clears bReCheck and
    /// then re-arms it with fCheckStart back at zero.
    /// </summary>
    private void SetState(EM_State emState)
    {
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
            case EM_State.emS_Break:
                {
                    bReCheck = true;
                    fCheckStart = 0;
                }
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
            case EM_State.emS_Break:
                {
                    bReCheck = false;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs once per physics step: applies the state's speed change, clamps, then moves. Turn,
    /// Default and emS_Max keep the current speed.
    /// </summary>
    private void UpdateState()
    {
        switch (m_emCurState)
        {
            case EM_State.emS_Default:
                break;
            case EM_State.emS_SpeedUp:
                {
                    // Linear acceleration per fixed step; for example 4 units/s² at a 0.02 s step
                    // adds 0.08.
                    m_fCurSpeed += m_fAccelerationSpeedup * Time.fixedDeltaTime;

                    // Only SpeedUp looks ahead, so no new overtake check happens while turning or
                    // braking.
                    TurnCheck();
                }
                break;
            case EM_State.emS_Break:
                {
                    // Lerps toward a stop, so the car falls back behind the car ahead.
                    m_fCurSpeed = Mathf.Lerp(m_fCurSpeed, 0.0f, Time.fixedDeltaTime);

                    // With t = 0.02 the lerp keeps 98% of the speed each step (20 becomes 19.6),
                    // so speed only approaches zero; ReCheck ends braking by elapsed time instead.
                    ReCheck();
                }
                break;
            default:
                break;
        }

        // Keeps speed within [0, m_fMaxSpeed] in every state.
        m_fCurSpeed = Mathf.Clamp(m_fCurSpeed, 0.0f, m_fMaxSpeed);

        Move(Time.fixedDeltaTime);
    }

    private void FixedUpdate()
    {
        UpdateState();
    }

    private void Move(float fDelta)
    {
        float fDis = m_fCurSpeed * fDelta;

        Vector3 vecRight = Vector3.right;
        float fRight = 0;
        float fHorDis = 0;

        fRight = m_fHorSpeed * m_fTurnLerp;
        fHorDis = fRight * fDelta;

        // When not turning the lateral step is 0, and 0 > m_fTurnDis is false, so this branch
        // cannot fire.
        if (Mathf.Abs(fHorDis) > m_fTurnDis)
        {
            // Clips the last step to what is left while keeping its sign: 0.1 left and a step of
            // -0.25 give -0.1.
            fHorDis = m_fTurnDis * (fHorDis / Mathf.Abs(fHorDis));
            m_fTurnDis = 0.0f;
            m_fTurnLerp = 0;
            SetState(EM_State.emS_SpeedUp);
        }
        else
        {
            m_fTurnDis -= Mathf.Abs(fHorDis);
        }

        // Uses world axes, not the transform's own, so the car's rotation does not change its
        // path.
        transform.position += Vector3.forward * fDis + Vector3.right * fHorDis;
    }

    /// <summary>
    /// From Normal the car heads to -x and becomes Fast; from Fast it heads to +x and becomes
    /// Normal. Each time it gets a full TURNDIS budget.
    /// </summary>
    private void CheckRace()
    {

        if (m_emRaceState == EM_RaceState.emRS_Normal)
        {
            m_fTurnLerp = -1;
            m_fTurnDis = CommonDefine.TURNDIS;
            m_emRaceState = EM_RaceState.emRS_Fast;
        }
        else if (m_emRaceState == EM_RaceState.emRS_Fast)
        {
            m_fTurnLerp = 1;
            m_fTurnDis = CommonDefine.TURNDIS;
            m_emRaceState = EM_RaceState.emRS_Normal;
        }

        SetState(EM_State.emS_Turn);
    }

    // 检查前方20m是否有车辆，方便换道超车
    void TurnCheck()
    {
        // Casts forward from the car's position on the AICar layer; no hit within OVER_DIS means
        // no action this step.
        RaycastHit hit;
        Ray recRay = new Ray();
        recRay.origin = gameObject.transform.position;
        recRay.direction = Vector3.forward;
        int iMask = LayerMask.GetMask("AICar");
        if (Physics.Raycast(recRay, out hit, OVER_DIS, iMask))
        {
            // Side of the other lane, matching CheckRace: -x from the normal lane, +x from the
            // fast lane.
            var vecDirection = m_emRaceState == EM_RaceState.emRS_Normal? -Vector3.right : Vector3.right;

            Ray pSide = new Ray();
            pSide.origin = gameObject.transform.position;
            pSide.direction = vecDirection;
            
            Ray pForward = new Ray();
            // Starts one lane offset over to check the target lane ahead for the same OVER_DIS.
            pForward.origin = gameObject.transform.position + vecDirection * CommonDefine.TURNDIS;
            pForward.direction = Vector3.forward;

            // Either hit makes the car brake; it changes lanes only when both rays are clear.
            if (Physics.Raycast(pSide, out hit, CommonDefine.TURNDIS, iMask) 
                || Physics.Raycast(pForward, out hit, OVER_DIS, iMask))
            {// 左侧存在车辆
                SetState(EM_State.emS_Break);
            }
            else
            {
                CheckRace();
            }
        }
    }

    // 刹车状态ing
    void ReCheck()
    {
        // Counts only while Break has armed it. At 0.02 s steps the 3 s limit takes 150 steps,
        // after which SpeedUp resumes and TurnCheck may brake again.
        if (bReCheck)
        {
            fCheckStart += Time.fixedDeltaTime;

            if (fCheckStart >= fCheckTimer)
            {
                SetState(EM_State.emS_SpeedUp);
            }
        }
    }

    /// <summary>
    /// Must run before the car can move. Entering SpeedUp before the rates are stored causes no
    /// problem, because StartState does nothing for SpeedUp.
    /// </summary>
    public void InitData(EM_RaceState emState, EM_AIType emType, float fAcce, float fMaxSpd, float fHorSpd)
    {
        m_emRaceState = emState;
        SetState(EM_State.emS_SpeedUp);
        m_emType = emType;
        m_fAccelerationSpeedup = fAcce;
        m_fMaxSpeed = fMaxSpd;
        m_fHorSpeed = fHorSpd;
    }
    
    /// <summary>
    /// Each new contact with an object on the MainCar layer shows the slap effect and ends the game
    /// as a loss with a collider failure.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("MainCar"))
        {
            Debug.Log("GameLose");

            CGameMgr.Instance.ShowSlapEffects();
            CGameMgr.Instance.GameOver(false, EM_FailType.emFT_Collider);
        }
    }
}
