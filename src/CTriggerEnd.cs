/*
 * Acts as the finish line: the player car reaching it wins the race, and each AI car reaching it
 * is passed to the game manager's car-count check.
 */
using UnityEngine;

public class CTriggerEnd : MonoBehaviour
{



    void Start()
    {

    }

    void Update()
    {
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("MainCar"))
        {
            //获取比赛胜利
            CGameMgr.Instance.GameOver(true, EM_FailType.emFT_Max);
        }
        else if(col.gameObject.layer == LayerMask.NameToLayer("AICar"))
        {
            Debug.Log("AI END!");
            CGameMgr.Instance.CheckCarCount(col.gameObject);
        }
    }
}
