using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Chassis that owns the wheel point sets and the body point set, and sets them up on demand.
/// </summary>
public class CChassisLogic : MonoBehaviour
{

    private bool bInit = false;

    [HideInInspector]
    public List<CShoesPoint> lstShoesPoint = new List<CShoesPoint>();

    public CBodyPoint pBodyPoint;


	// Start is called before the first frame update
	void Start()
    {
        Init();

    }

    public void Init()
    {
		if (bInit)
			return;
		bInit = true;

		// One CShoesPoint per wheel type; CCombineCar picks one by its wheel index.
		lstShoesPoint.AddRange(gameObject.GetComponentsInChildren<CShoesPoint>());

		for (int i = 0; i < lstShoesPoint.Count; ++i)
        {
            lstShoesPoint[i].Init();
        }

        if (pBodyPoint)
        {
            pBodyPoint.Init();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
