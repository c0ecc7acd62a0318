using UnityEngine;

/// <summary>
/// Trigger volume that reports objTarget to the game manager when the player car enters.
/// </summary>
public class CTriggerAICar : MonoBehaviour
{
    public GameObject objTarget;
    
    // Start is called before the first frame update
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("MainCar"))
        {
            CGameMgr.Instance.CheckCarCount(objTarget);
        }
    }
    
}
