using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gathers the child transforms as wheel mount points for one wheel set, in child order.
/// </summary>
public class CShoesPoint : MonoBehaviour
{
    private bool bInit = false;

    [HideInInspector]
    public List<Transform> lstPoint = new List<Transform>();

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Runs once only, so calling it before Start does not add the points twice.
    /// </summary>
    public void Init()
    {
		if (bInit)
			return;
		bInit = true;

		for (int i = 0; i < transform.childCount; i++)
        {
            lstPoint.Add(transform.GetChild(i));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
