using UnityEngine;

public class TestMotion : MonoBehaviour
{
    Vector3 _scale;

    // Use this for initialization
    void Start()
    {
        // Base scale is captured once, so later outside changes to localScale are overwritten
        // every frame.
        _scale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // X and Z swing between 0.8 and 1.2 times the base, a quarter period apart (t=0 gives 1.0
        // and 1.2). realtimeSinceStartup ignores Time.timeScale.
        transform.localScale = Mul(_scale, new Vector3(1+0.2f * Mathf.Sin(Time.realtimeSinceStartup), 1f, 1+0.2f * Mathf.Cos(Time.realtimeSinceStartup)));
    }

    Vector3 Mul(Vector3 a, Vector3 b)
    {
        return new UnityEngine.Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }
}
