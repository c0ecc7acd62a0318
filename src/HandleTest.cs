using UnityEngine;

public class HandleTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Logs only; the Delete key triggers no other action here.
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            Debug.Log("Delete");
        }
    }
}
