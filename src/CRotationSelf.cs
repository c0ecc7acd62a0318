using UnityEngine;

public class CRotationSelf : MonoBehaviour
{
    private Vector3 vecDelta = new Vector3();

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void UpdateAngle(float _fSpeed, float _fRadiu , float _fDeltaTime)
    {
        float _fDistance = _fSpeed * _fDeltaTime;
        // Distance over circumference, in degrees: speed 2π, radius 1 and one second give 360,
        // applied below as 36.
        float _fTrueChange = _fDistance * 360 / (2 * Mathf.PI * _fRadiu);

        transform.Rotate(_fTrueChange / 10.0f, 0f, 0f, Space.Self);
    }
}
