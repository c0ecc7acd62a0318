/*
 * Makes the scene manager recycle a road piece whenever the player car enters this trigger.
 */
using UnityEngine;

public class CTriggerTerrain : MonoBehaviour
{
    public CTerrain_Road pTerrain = null;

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
            CSceneMgr.Instance.ActiveNewTerrain();
        }
    }


}
