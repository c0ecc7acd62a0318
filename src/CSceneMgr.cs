/*
 * Builds the road from a fixed pool of pieces, split into an active chain laid end to end and an
 * idle set. Each time the player car crosses a terrain trigger, the front active piece is retired
 * and a random idle piece is attached at the far end of the chain. Init lays out the chain and
 * places the player and the finish trigger. Reset repeats that and restarts the background music.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSceneMgr : MonoBehaviour
{
    public CMainPlayer m_pPlayer = null;

    public Transform tranActiveRoot = null;
    public Transform tranIdleRoot = null;
    public List<CTerrain_Road> m_lstActive = new List<CTerrain_Road>();
    public List<CTerrain_Road> m_lstIdle = new List<CTerrain_Road>();

    public Vector3 vecStartPoint_Terrain = Vector3.zero;
    public Vector3 vecStartPoint_MainCar = Vector3.zero;

    public GameObject objTriggerEnd = null;
    public static CSceneMgr Instance = null;
    public CAudioManager.CAudioSlottInfo BackgroundClip;

    private int iCurIndex = 0;
    /// <summary>
    /// World position where the last active piece ends; the next recycled piece is placed here.
    /// </summary>
    private Vector3 m_vecEndPos = Vector3.zero;

    private void Start()
    {
        Instance = this;
        Init();
    }

    private void Update()
    {
    }

    private void Init()
    {
        for(int i = 0; i < m_lstActive.Count; i++)
        {
            if(i == 0)
            {
                m_lstActive[i].gameObject.transform.position = vecStartPoint_Terrain;
            }
            else
            {
                m_lstActive[i].gameObject.transform.position = m_lstActive[i - 1].tranEndPos.position;
            }
            m_vecEndPos = m_lstActive[i].tranEndPos.position;
        }

        m_pPlayer.InitPos(vecStartPoint_MainCar);

        Vector3 vecTriggerEnd = vecStartPoint_MainCar;
        vecTriggerEnd.x = 0;
        // The finish trigger sits on the centre line (x = 0), the configured total race distance
        // ahead of the car's start along world forward.
        objTriggerEnd.transform.position = vecTriggerEnd + Vector3.forward * CTBLInfo.Inst.GetGlobalValue(EM_Global.emG_TotalRaceDis);
    }

    public void ActiveNewTerrain()
    {
        m_lstActive[0].gameObject.transform.parent = tranIdleRoot;
        m_lstIdle.Add(m_lstActive[0]);
        m_lstActive.RemoveAt(0);

        iCurIndex++;
 
        // The piece retired just above is already in the idle list, so it can be drawn again at
        // once.
        int iRand = Random.Range(0, m_lstIdle.Count);

        Debug.Log("iRand: " + iRand);

        m_lstIdle[iRand].gameObject.transform.parent = tranActiveRoot;
        m_lstIdle[iRand].gameObject.transform.position = this.m_vecEndPos;

        m_vecEndPos = m_lstIdle[iRand].tranEndPos.position;

        m_lstActive.Add(m_lstIdle[iRand]);
        m_lstIdle.RemoveAt(iRand);
    }

    public void InitTriggerEnd()
    {

    }

    public void Reset()
    {
        Init();
        PlayMusic();
    }
    public void StopBackgroundMusic()
    {
        CAudioManager.Inst.StopMusic(BackgroundClip.pClip);
    }

    public void PlayMusic()
    {
        CAudioManager.Inst.PlayMusic(BackgroundClip, true);
    }
}
