/*
 * Runs one race session through a single scene-wide instance. On wake it sets the text language
 * and loads table data. It moves the car model between a showroom view point and the driving
 * player, sums part attributes into driving stats, and spawns AI traffic, placing a traffic light
 * once every counted car is gone. The expected order is EnterGame, StartGame, then GameOver or
 * GameOverUnusual, with SetViewPoint returning the car to the showroom; bInput, set by StartGame
 * and cleared by both end paths, gates the car rotation in Update.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class CGameMgr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so readers before then see null; CommonDefine.GetText returns null in
    /// that case.
    /// </summary>
    public static CGameMgr Instance = null;

    /// <summary>
    /// Chosen once in Awake: Chinese maps to emL_Chinese, every other current language to
    /// emL_English.
    /// </summary>
    public EM_Language m_emLangeuage;
    public bool bInput = false;
    public Transform tranViewPoint;
    public CCombineCar pCarModel;
    public CMainPlayer pMainPlayer;
    public GameObject objGlobalLight;
    /// <summary>
    /// Saved in Awake so SetViewPoint can restore the view point's rotation and the car's local
    /// position after a race.
    /// </summary>
    private Vector3 vecInitRotation;
    private Vector3 vecInitPos;
    
    private float m_fAcceleration;
    private float m_fMaxSpeed;
    private float m_fControl;

    public List<GameObject> effectsPrefabs;
    [HideInInspector]
    public List<GameObject> trafficLights = new List<GameObject>();

    /// <summary>
    /// AI cars of the current race. CreateAICar adds the component even when a prefab lacks one, so
    /// entries can be null, and every reader skips null.
    /// </summary>
    private List<CAICar> m_lstAICar = new List<CAICar>(); 
    /// <summary>
    /// Cars still counted for this race; CheckCarCount lowers it and places a traffic light once it
    /// reaches zero or below.
    /// </summary>
    private int iCarCount = 0;

    private int iRaceRank = 0;//排名
    private int iGodScore = 0;

    private List<GameObject> effectInstGo = new List<GameObject>();
    private string strOverRate = "-";

    private bool bGuider = true;
    private bool bMatching = false;

    public UnityEvent StartEvent;
    public UnityEvent OverEvent;

    void Awake()
    {
        CGameMgr.Instance = this;

        if (ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.curLang == ElraVex.TA_LocalizationManager.Chinese)
        {
            m_emLangeuage = EM_Language.emL_Chinese;
        }
        else
        {
            m_emLangeuage = EM_Language.emL_English;
        }

        // Table data must be loaded here, before any call to GetAttribute, GetAICarData or
        // GetText.
        CTBLInfo.Inst.Init();

        vecInitRotation = tranViewPoint.eulerAngles;
        vecInitPos = pCarModel.transform.localPosition;
    }

	void Start ()
    {
        CAudioManager.Inst.SetFollower(pMainPlayer.gameObject.transform);
        // CheckGuider is passed as the callback, so its three follow-up requests start only when
        // the join-info call invokes it.
        httpDataHelper.instance.if_join_Info(CheckGuider);
	}

    private void CheckGuider()
    {
        httpDataHelper.instance.Post_GroupRank();
        httpDataHelper.instance.get_PersonalInfo();
        httpDataHelper.instance.Get_headInterface();
    }
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            // Debug aid: L logs the signed z distance to the nearest AI car sharing the player's
            // race state.
            Debug.Log("NearestDis: " + GetNearestNpcDis());
        }

        CAudioManager.Inst.Update();

        if (bInput)
        {
            UpdateRotation(Time.deltaTime);
        }
	}

    private void UpdateRotation(float _fDelta)
    {
        pCarModel.UpdateRotation(GetCurSpeed(), _fDelta);
    }

    #region [[ Market debug ]]

    public void ShowGlobalLight(bool bShow)
    {
        if (objGlobalLight != null)
        {
            objGlobalLight.SetActive(bShow);
        }
    }

    public void ChangeChassis(int iModelID)
    {
        pCarModel.ChangeChassis(iModelID);

        CustomAnalytics.CustomEvent("change chassis", null);
    }

    public void ChangeShoes(List<int> iModelID)
    {
        pCarModel.ChangeShoes(iModelID);
        CustomAnalytics.CustomEvent("change tyres", null);

    }

    public void ChangeBody(int iModelID)
    {
        pCarModel.ChangeBody(iModelID);
        CustomAnalytics.CustomEvent("change body", null);
    }

    #endregion

    public void EnterGame()
    {
        // Parent the car under the player with zero local offset and rotation so it follows the
        // driving player, and only then call InitRotationInfo.
        pCarModel.gameObject.transform.parent = pMainPlayer.transform;
        pCarModel.gameObject.transform.localPosition = Vector3.zero;
        pCarModel.gameObject.transform.localRotation = Quaternion.identity;
        pCarModel.InitRotationInfo();

        UIMgr.Instance.ShowUI(EM_UINode.emUI_GameInfo, true, null);

        CSceneMgr.Instance.Reset();
        ClearAllAICar();
        ClearTrafficLight();
    }

    public void StartGame()
    {
        bInput = true;

        if (StartEvent != null)
        {
            StartEvent.Invoke();
        }

        // 创建AIcar
        CreateAICar();
    }

    public void SetViewPoint()
    {
        // Reverse of EnterGame: restore the saved rotation, hang the car back under the view point
        // at its saved position, and hide any slap effects.
        tranViewPoint.eulerAngles = vecInitRotation;

        pCarModel.gameObject.transform.parent = tranViewPoint;
        pCarModel.gameObject.transform.localPosition = vecInitPos;
        pCarModel.gameObject.transform.localRotation = Quaternion.identity;

        if (effectInstGo.Count != 0)
        {
            for (int i =0; i<effectInstGo.Count; i++)
            {
                effectInstGo[i].SetActive(false);
            }
        }
    }


    public void SetAttribute(int iEngine, int iTurbine, int iTransmission)
    {
        // An id missing from the table gives null and adds nothing; for example engine
        // acceleration 2, turbine 1 and an unknown transmission total 3.
        CTBLInfo.CCarAttribute pEngineAttr = CTBLInfo.Inst.GetAttribute(iEngine);
        CTBLInfo.CCarAttribute pTurbineAttr = CTBLInfo.Inst.GetAttribute(iTurbine);
        CTBLInfo.CCarAttribute pTransmissionAttr = CTBLInfo.Inst.GetAttribute(iTransmission);

        m_fAcceleration = 0.0f;
        m_fMaxSpeed = 0.0f;
        m_fControl = 0.0f;

        if (pEngineAttr != null)
        {
            m_fAcceleration += pEngineAttr.fAcceleration;
            m_fMaxSpeed += pEngineAttr.fMaxSpeed;
            m_fControl += pEngineAttr.fControl;
        }
        if (pTurbineAttr != null)
        {
            m_fAcceleration += pTurbineAttr.fAcceleration;
            m_fMaxSpeed += pTurbineAttr.fMaxSpeed;
            m_fControl += pTurbineAttr.fControl;
        }
        if (pTransmissionAttr != null)
        {
            m_fAcceleration += pTransmissionAttr.fAcceleration;
            m_fMaxSpeed += pTransmissionAttr.fMaxSpeed;
            m_fControl += pTransmissionAttr.fControl;
        }

        pMainPlayer.SetAttr(m_fAcceleration, m_fMaxSpeed, m_fControl);

        UINode_MainMenu pMainMenu = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;
        if (pMainMenu != null)
        {
            pMainMenu.SetAttr(m_fAcceleration, m_fMaxSpeed, m_fControl);
        }
    }

    /// <summary>
    /// Removes and destroys the given AI car and counts one down; a null target still lowers the
    /// count.
    /// </summary>
    public void CheckCarCount(GameObject objTarget)
    {
        if (objTarget != null)
        {
            CAICar pAICar = objTarget.GetComponent<CAICar>();
            if (pAICar != null)
            {
                m_lstAICar.Remove(pAICar);
            }

            GameObject.Destroy(objTarget);
        }

        iCarCount--;

        Debug.Log("iCarCount: " + iCarCount);
        // The light goes emTrafficDis ahead of the player on z at a fixed x of -4. For example, a
        // player at z 100 with distance 50 gives (-4, y, 150); any light the player already held
        // is destroyed first.
        if (iCarCount <= 0)
        {
            // create traffic light
            float fBaseDis = CTBLInfo.Inst.GetGlobalValue(EM_Global.emG_TrafficDis);
            Vector3 vecBasePos = pMainPlayer.transform.position + Vector3.forward * fBaseDis;
            vecBasePos.x = -4f;

            GameObject objTrafficLight = (GameObject)CResLoadMgr.Inst.SynLoad("Prefab/AI/TrafficLight", null, null);
            GameObject objTempLight = GameObject.Instantiate(objTrafficLight) as GameObject;
            CTrafficLight pTrafficLight = objTempLight.GetComponent<CTrafficLight>();
            if (pMainPlayer.TrafficLight != null)
            {
                GameObject.Destroy(pMainPlayer.TrafficLight.gameObject);
            }
            pMainPlayer.TrafficLight = pTrafficLight;
            objTempLight.transform.position = vecBasePos;

            trafficLights.Add(objTempLight);
        }
    }

    public void ClearTrafficLight()
    {
        // Destroy the lights spawned here, then sweep the scene for any other CTrafficLight, and
        // unlink the player's light last.
        for (int i = 0; i < trafficLights.Count; ++ i)
        {
            if (trafficLights[i] != null)
            {
                GameObject.Destroy(trafficLights[i]);
                trafficLights[i] = null;
            }
        }

        trafficLights.Clear();

        CTrafficLight[] objTrafficLights = GameObject.FindObjectsOfType<CTrafficLight>();
        for (int i = 0; i < objTrafficLights.Length; ++i)
        {
            if (objTrafficLights[i] != null)
            {
                GameObject.Destroy(objTrafficLights[i].gameObject);
            }
        }

        pMainPlayer.TrafficLight = null;
    }

    public void ClearAllAICar()
    {
        for (int i=0; i<m_lstAICar.Count; i++)
        {
            if (m_lstAICar[i] != null)
            {
                GameObject.Destroy(m_lstAICar[i].gameObject);
                m_lstAICar[i] = null;
            }
        }

        m_lstAICar.Clear();
    }

    public void CreateAICar()
    {
        // Integer Random.Range excludes the upper bound, so 5 to 8 cars.
        int iCarNum = UnityEngine.Random.Range(5, 9);
        iCarCount = iCarNum;

        float fBaseDis = CTBLInfo.Inst.GetGlobalValue(EM_Global.emG_AICarDis);
        // Car i sits (i + 1) times emAICarDis ahead: with 30, cars are at +30, +60, +90 and so on
        // along z.
        Vector3 vecBasePos = pMainPlayer.transform.position + Vector3.forward * fBaseDis;

        for (int i=0; i<iCarNum; ++i)
        {
            EM_AIType emAIType = EM_AIType.emAT_Max;
            // Slot 0 is a motorbike and slot 1 a truck; later slots draw type 0, 1 or 2.
            if (i == 0)
            {
                emAIType = EM_AIType.emAT_Moto;
            }
            else if (i == 1)
            {
                emAIType = EM_AIType.emAT_Truck;
            }
            else
            {
                emAIType = (EM_AIType)UnityEngine.Random.Range(0, 3);
            }

            // About one car in five goes fast, at x = -1.8 (minus half of TURNDIS); normal cars go
            // to +1.8.
            EM_RaceState emRaceState = RandomChoose(0.2f) ? EM_RaceState.emRS_Fast : EM_RaceState.emRS_Normal;

            CTBLInfo.CAICarData pData = CTBLInfo.Inst.GetAICarData(emAIType);
            if (pData != null)
            {
                GameObject objPrefab = (GameObject)CResLoadMgr.Inst.SynLoad(pData.strModelPath, null, null);
                GameObject obj = GameObject.Instantiate(objPrefab);
                obj.transform.position = vecBasePos + (Vector3.forward * i * fBaseDis);
                Vector3 vecTempPos = obj.transform.position;
                vecTempPos.x = emRaceState == EM_RaceState.emRS_Normal ? CommonDefine.TURNDIS / 2f : -CommonDefine.TURNDIS / 2f;
                obj.transform.position = vecTempPos;
                CAICar pAICar = obj.GetComponent<CAICar>();
                if (pAICar != null)
                {
                    pAICar.InitData(emRaceState, emAIType, pData.fAcceleration, pData.fMaxSpeed, pData.fHorSpeed);
                }

                m_lstAICar.Add(pAICar);
            }
        }
    }

    private bool RandomChoose(float fRate)
    {
        // Draws 0 to 99 and scales it to 0.00 to 0.99; with fRate 0.2, draws 0 to 19 succeed, 20
        // in 100.
        int iRand = UnityEngine.Random.Range(0, 100);
        return (iRand / 100f) < fRate;
    }

    #region 通知

    /// <summary>
    /// Normal end: reports whole seconds of game time to the result UI and the server, fires
    /// OverEvent and clears lights; AI cars stay until EnterGame or GameOverUnusual.
    /// </summary>
    public void GameOver(bool bWin, EM_FailType failType = EM_FailType.emFT_Max)
    {
        Debug.Log("Over");
        bInput = false;

        pMainPlayer.OverLogick();

        UINode_ResultInfo pResultInfoNode = UIMgr.Instance.GetUI(EM_UINode.emUI_ResultInfo) as UINode_ResultInfo; 
        pResultInfoNode.ShowResult(bWin, (int)pMainPlayer.GetGameTime(), failType);

        httpDataHelper.instance.Post_GameOver((int)pMainPlayer.GetGameTime(), bWin, pMainPlayer.GetCurDis());

        if (OverEvent != null)
        {
            OverEvent.Invoke();
        }

        ClearTrafficLight();
    }

    /// <summary>
    /// Does nothing without prefabs. The first call creates one instance per prefab 1 unit above
    /// the car; later calls move and reactivate the same instances.
    /// </summary>
    public void ShowSlapEffects()
    {
        if (effectsPrefabs.Count == 0)
        {
            return;
        }

        if (effectInstGo.Count != 0)
        {
            for (int i=0; i<effectInstGo.Count; i++)
            {
                    effectInstGo[i].transform.position = pCarModel.transform.position + Vector3.up * 1.0f;
                    effectInstGo[i].SetActive(true);      
            }
        }
        else
        {
            for (int i = 0; i < effectsPrefabs.Count; i++)
            {
                GameObject NewEffect = GameObject.Instantiate(effectsPrefabs[i], pCarModel.transform.position + Vector3.up * 1.0f, Quaternion.identity) as GameObject;
                NewEffect.transform.localScale = Vector3.one;
                effectInstGo.Add(NewEffect);
            }
        }
    }


    /// <summary>
    /// Abort path: unlike GameOver, it shows no result and posts nothing, but it clears cars and
    /// lights and returns the car to the view point.
    /// </summary>
    public void GameOverUnusual()
    {
        bInput = false;
        pMainPlayer.OverLogick();
        
        ClearAllAICar();
        ClearTrafficLight();

        CGameMgr.Instance.SetViewPoint();
    }

    #region [[ 接口 ]]

    public int RaceRank
    {
        get { return iRaceRank; }
        set { iRaceRank = value; }
    }

    public int GodScore
    {
        get { return iGodScore; }
        set { iGodScore = value; }
    }

    public string OverRate
    {
        get { return strOverRate; }
        set { strOverRate = value; }
    }

    public bool Guider
    {
        get { return bGuider; }
        set { bGuider = value; }

    }

    public bool Matching
    {
        get { return bMatching; }
        set { bMatching = value; }
    }


    #region [[ MainPlayer ]]
    public float GetCurSpeed()
    {
        return pMainPlayer.GetCurSpeed();
    }

    public bool HasTrafficLight()
    {
        return pMainPlayer.HasTrafficLight;
    }

    public float GetNextTrafficLightDis()
    {
        return pMainPlayer.GetNextTrafficLightDis();
    }

    public bool IsRedLight()
    {
        return pMainPlayer.IsRedLight();
    }

    public bool IsGreenLight()
    {
        return pMainPlayer.IsGreenLight();
    }

    public float GetRedLightLefttime()
    {
        return pMainPlayer.GetRedLightLefttime();
    }

    public float GetGreenLightLefttime()
    {
        return pMainPlayer.GetGreenLightLefttime();
    }

    public bool GetInNormalRace()
    {
        return pMainPlayer.GetInNormalRace();
    }

    public bool GetInFastRace()
    {
        return pMainPlayer.GetInFastRace();
    }

    public float GetNearestNpcDis()
    {
        // Considers only cars in the player's race state and takes the smallest signed z gap, so
        // cars at +12 and -5 give -5; when none qualify the result is -1.
        float fTempMinusDis = -1f;
        bool bFirst = true;
        for (int i=0; i<m_lstAICar.Count; ++i)
        {
            if (m_lstAICar[i] == null)
            {
                continue;
            }

            if (m_lstAICar[i].m_emRaceState != pMainPlayer.m_emRaceState)
            {
                continue;
            }
            
            if (bFirst)
            {
                fTempMinusDis = m_lstAICar[i].transform.position.z - pMainPlayer.transform.position.z;
                bFirst = false;
            }
            else
            {
                fTempMinusDis = Mathf.Min(fTempMinusDis, m_lstAICar[i].transform.position.z - pMainPlayer.transform.position.z);
            }
        }

        return fTempMinusDis;
    }

    public void SetSpeedUpRate(float fRate)
    {
        pMainPlayer.SetSpeedUpRate(fRate);
    }

    public void SetBreakRate(float fRate)
    {
        pMainPlayer.SetBreakRate(fRate);
    }

    public void ChangeRace(EM_RaceState emRace)
    {
        pMainPlayer.ChangeRace(emRace);
    }

    #endregion

    IEnumerator LoadIcon(string strUrl, RawImage imaTarget)
    {
        // CheckStrings turns a null or empty URL into "-" and returns true, so no download starts
        // and the image keeps its texture.
        if (CommonDefine.CheckStrings(ref strUrl))
        {
            Debug.Log("No Icon Url");
            yield break;
        }

        WWW pWWW = new WWW(strUrl);
        yield return pWWW;
        imaTarget.texture = pWWW.texture;
        pWWW.Dispose();
    }

    public void SetHeadIcon(string strUrl, RawImage imaTarget)
    {
        // The coroutine runs on this component and stops if its object is deactivated or
        // destroyed.
        StartCoroutine(LoadIcon(strUrl, imaTarget));
    }
    #endregion

    #endregion
}
