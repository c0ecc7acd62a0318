/*
 * Keeps the camera behind the target every frame, on the centre line, at a fixed distance and
 * height, and exposes itself through a static instance set in Awake. Reset puts the camera at a
 * fixed pose relative to the origin. ShakeCamera is a coroutine that jitters the camera briefly
 * and then restores a pose relative to the target.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    public static CameraFollow instace;
 
    public  Transform target;
    public Transform tranEyeCamera;
    public float angle = 15.0f;
    public float distance = 6.0f;
    public float height = 2.5f;
    public float shakeTime = 0.5f;
    public bool bMove = true;
    [HideInInspector]
    public bool bSmooth = false;            //true smooth move             

    private float fSmooth = 1.0f;
    private Vector3 posCamera;
    private Vector3 angleCam;
    private bool shake;
    protected float fShakeTime;
    public GameObject objBGRoot = null;
    private int test = 0;
    private void Awake()
    {
        instace = this;
    }
    // Use this for initialization
    void Start()
    {
        bMove = true;
    }
    void Update()
    {
        UpdateMove(Time.deltaTime);
    }
    void UpdateMove(float fDelta)
    {
        if (target != null)
        {
            Vector3 vecPos = target.transform.position;
            // Zeroing x keeps the camera centred when the target moves sideways.
            vecPos.x = 0;
            // Example: with the target at (3, 0, 100), distance 6, height 2.5 and camera up equal
            // to world up, the camera goes to (0, 2.5, 94).
            transform.position = vecPos - Vector3.forward * distance + transform.up * height;
        }
    }
    public void Reset()
    {
        shake = false;
        Vector3 vecTarget = Vector3.zero;
        // Offsets the camera from the origin by distance along +z and by height upward, then sets
        // the pitch to angle.
        posCamera.x = 0;
        posCamera.y = vecTarget.y + height;
        posCamera.z = vecTarget.z + distance;
        transform.position = posCamera;

        angleCam.x = angle;
        angleCam.y = transform.eulerAngles.y;
        angleCam.z = transform.eulerAngles.z;
        transform.eulerAngles = angleCam;
    }

    public void ActiveShake()
    {
        shake = true;
        fShakeTime = shakeTime;
    }

    IEnumerator ShakeCamera()
    {
        float count = 0.0f;
        Vector3 pos = Vector3.zero;
        // Jitters x and y by up to 0.05 each frame until about 0.2 s of smoothed frame time has
        // passed.
        while (count <= 0.2f)
        {
            count += 1.0f * Time.smoothDeltaTime;
            pos.x = transform.position.x + UnityEngine.Random.Range(-0.05f, 0.05f);
            pos.y = target.position.y + height + UnityEngine.Random.Range(-0.05f, 0.05f);
            pos.z = target.position.z + distance;
            transform.position = pos;
            yield return 0;
        }
        // Afterwards the camera returns to the saved pose and is then re-placed at the target's
        // current height and depth with pitch angle.
        transform.position = posCamera;
        posCamera.x = transform.position.x;
        posCamera.y = target.position.y + height;
        posCamera.z = target.position.z + distance;
        transform.position = posCamera;

        angleCam.x = angle;
        angleCam.y = transform.eulerAngles.y;
        angleCam.z = transform.eulerAngles.z;
        transform.eulerAngles = angleCam;
        shake = false;
    }

    public void SetBGRootVisible(bool visible)
    {
        objBGRoot.SetActive(visible);
    }
}
