/*
 * Assembles a car from one chassis, four shoe objects and a body. The parts are placed on anchor
 * transforms that the chassis's CChassisLogic gathers from its CShoesPoint children and its body
 * point. RightPosition lifts the chassis, raycasts down from the first anchor of the selected shoe
 * set onto the Terrain layer, and lowers the chassis so the wheel radius meets the ground. It then
 * snaps the shoes and body to their anchors. ChangeChassis, ChangeShoes and ChangeBody instantiate
 * a new model, derive an index from its id and realign; lookup failures are logged, not thrown.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCombineCar : MonoBehaviour
{
    public GameObject objChassis;

    public GameObject objBody;

    /// <summary>
    /// ResetShoes sends shoe i to anchor i, so the selected CShoesPoint needs at least as many
    /// children as this array has entries.
    /// </summary>
    public GameObject[] objShoes = new GameObject[4];

    private int iIndex_Chassis = 0;

    /// <summary>
    /// Selects both the CShoesPoint set in the chassis and the radius in arrRadius.
    /// </summary>
    private int iIndex_Shoe = 0;

    private int iIndex_Body = 0;

	/// <summary>
	/// Wheel radius per shoe index; iIndex_Shoe must stay below this length or RightPosition and
	/// UpdateRotation throw.
	/// </summary>
	public float[] arrRadius = new float[6];


    // Start is called before the first frame update
    void Start()
    {
        // The chassis's lists stay empty until Init runs, so Init is forced here ahead of the
        // chassis's own Start.
        CChassisLogic pChassisLogic = objChassis.GetComponent<CChassisLogic>();
        if (pChassisLogic)
        {
            pChassisLogic.Init();
        }

        RightPosition();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void RightPosition()
    {
        CChassisLogic pChassisLogic = objChassis.GetComponent<CChassisLogic>();
        Vector3 vPos = new Vector3();

        // Raises the chassis by 5 so the downward ray of length 10 starts above the terrain; if
        // the ray misses, the chassis stays 5 units higher.
        objChassis.transform.position += Vector3.up * 5f;

        // If the anchor lookup fails, the error is logged and vPos stays at the world origin for
        // the ray.
        try
        {
            CShoesPoint pShoesPoint = pChassisLogic.lstShoesPoint[iIndex_Shoe];
            vPos = pShoesPoint.lstPoint[0].transform.position;
        }
        catch(System.Exception e)
        {
            Debug.LogError(e);
        }
		float fRadius = arrRadius[iIndex_Shoe];


		RaycastHit hit;
        Ray recRay = new Ray();
        recRay.origin = vPos;
        recRay.direction = -Vector3.up;
        int iMask = LayerMask.GetMask("Terrain");
        if (Physics.Raycast(recRay, out hit, 10, iMask))
        {
            // Lowers the chassis until the anchor sits one radius above the hit: an anchor 5.3
            // above the ground with radius 0.4 moves it down 4.9.
            float fAllLen = (hit.point - vPos).magnitude;
            float fLen = fAllLen - fRadius;
            objChassis.transform.position += recRay.direction * fLen;
        }

        // Shoes and body copy the anchors' world positions, so they are placed only after the
        // chassis has settled.
        ResetShoes();
        ResetBody();

    }

    /// <summary>
    /// The index is the id's last digit minus one: 1023 gives 2, and an id ending in 0 gives -1. An
    /// unchanged index keeps the current chassis and skips realignment.
    /// </summary>
    public void ChangeChassis(int iModelID)
    {
        CTBLInfo.CModelPart tModel = CTBLInfo.Inst.GetModel(iModelID);
        if (tModel == null)
        {
            Debug.Log("No model: id = " + iModelID);
            return;
        }

        int iIndex = tModel.iId % 10 - 1;
        if (iIndex == iIndex_Chassis)
        {
            return;
        }
        iIndex_Chassis = iIndex;

        if (objChassis != null)
        {
            // Destroy takes effect at the end of the frame; the reference is cleared now so the
            // new instance replaces it.
            Destroy(objChassis);
            objChassis = null;
        }


        GameObject obj = CResLoadMgr.Inst.SynLoad(tModel.strModelPath) as GameObject;
        objChassis = Instantiate(obj) as GameObject;
        // The new part is parented with identity local rotation, unit scale and zero offset before
        // RightPosition moves the chassis.
        objChassis.transform.parent = this.transform;
        objChassis.transform.localRotation = Quaternion.identity;
        objChassis.transform.localScale = Vector3.one;
        objChassis.transform.localPosition = Vector3.zero;

        CChassisLogic pChassisLogic = objChassis.GetComponent<CChassisLogic>();
        if (pChassisLogic)
        {
            pChassisLogic.Init();
        }

        RightPosition();
    }

    void ResetShoes()
    {
        CChassisLogic pChassisLogic = objChassis.GetComponent<CChassisLogic>();
        try
        {
            // Copies each anchor's world position and rotation; a failure partway is logged and
            // leaves the later shoes where they were.
            CShoesPoint pShoesPoint = pChassisLogic.lstShoesPoint[iIndex_Shoe];

            for (int i = 0; i < objShoes.Length; ++i)
            {
                objShoes[i].transform.position = pShoesPoint.lstPoint[i].transform.position;
                objShoes[i].transform.rotation = pShoesPoint.lstPoint[i].transform.rotation;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }


    void ResetBody()
    {
        try
        {
            CChassisLogic pChassisLogic = objChassis.GetComponent<CChassisLogic>();
            // iIndex_Body picks which body anchor is used; only position is copied, not rotation.
            objBody.transform.position = pChassisLogic.pBodyPoint.lstPoint[iIndex_Body].transform.position;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }
    /// <summary>
    /// Only the first id sets the shoe index, from its tens digit (1234 gives 3); if that equals
    /// the current index, nothing is replaced. A missing model returns at once, keeping shoes
    /// already swapped and skipping RightPosition.
    /// </summary>
    public void ChangeShoes(List<int> lstModelID)
	{
		for (int i = 0; i < lstModelID.Count; ++i)
		{
			CTBLInfo.CModelPart tModel = CTBLInfo.Inst.GetModel(lstModelID[i]);
			if (tModel == null)
			{
				Debug.Log("No model: id = " + lstModelID[i]);
				return;
			}

			if (i == 0)
			{
				int iIndex = tModel.iId / 10 % 10;
                if (iIndex == iIndex_Shoe)
                {
                    return;
                }
                iIndex_Shoe = iIndex;
            }

            if (objShoes[i] != null)
            {
                Destroy(objShoes[i]);
                objShoes[i] = null;
            }

            GameObject obj = CResLoadMgr.Inst.SynLoad(tModel.strModelPath) as GameObject;
            objShoes[i] = Instantiate(obj) as GameObject;
            objShoes[i].transform.parent = this.transform;
            objShoes[i].transform.localRotation = Quaternion.identity;
            objShoes[i].transform.localScale = Vector3.one;
            objShoes[i].transform.localPosition = Vector3.zero;
        }


        RightPosition();
    }

    public void ChangeBody(int iModelID)
    {
        CTBLInfo.CModelPart tModel = CTBLInfo.Inst.GetModel(iModelID);
        if (tModel == null)
        {
            Debug.Log("No model: id = " + iModelID);
            return;
        }

        // Same last-digit rule as the chassis; the result also selects the body anchor in
        // ResetBody.
        int iIndex = tModel.iId % 10 - 1;
        if (iIndex == iIndex_Body)
        {
            return;
        }
        iIndex_Body = iIndex;

        if (objBody != null)
        {
            Destroy(objBody);
            objBody = null;
        }

        GameObject obj = CResLoadMgr.Inst.SynLoad(tModel.strModelPath) as GameObject;
        objBody = Instantiate(obj) as GameObject;
        objBody.transform.parent = this.transform;
        objBody.transform.localRotation = Quaternion.identity;
        objBody.transform.localScale = Vector3.one;
        objBody.transform.localPosition = Vector3.zero;

        RightPosition();
    }

	/// <summary>
	/// Filled by InitRotationInfo. After ChangeShoes the stored components belong to destroyed
	/// objects, which Unity compares as null, so InitRotationInfo must run again.
	/// </summary>
	private CRotationSelf[] arrRotation = new CRotationSelf[4];
	public void InitRotationInfo()
    {
        for(int i = 0; i < objShoes.Length; ++i)
        {
            // Reuses an existing CRotationSelf or adds one, so repeated calls do not stack
            // components.
            arrRotation[i] = objShoes[i].GetComponent<CRotationSelf>();
            if (arrRotation[i] == null)
            {
                arrRotation[i] = objShoes[i].AddComponent<CRotationSelf>();
            }
        }
    }

    /// <summary>
    /// Spins each registered shoe using the radius of the current shoe index; empty slots are
    /// skipped.
    /// </summary>
    public void UpdateRotation(float _fSpeed, float _fDeltaTime)
    {
        for(int i = 0; i < arrRotation.Length; ++i)
        {
            if(arrRotation[i] != null)
            {
				arrRotation[i].UpdateAngle(_fSpeed, arrRadius[iIndex_Shoe], _fDeltaTime);
            }
        }
    }
}
