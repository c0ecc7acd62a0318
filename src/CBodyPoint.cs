/*
 * Collects the transform's direct children, in hierarchy order, into lstPoint once; the bInit
 * guard lets CChassisLogic call Init before Start without duplicating entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBodyPoint : MonoBehaviour
{

    private bool bInit = false;

    [HideInInspector]
    public List<Transform> lstPoint = new List<Transform>();


    void Start()
    {
        Init();
    }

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
