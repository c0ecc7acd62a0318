/*
 * Spins a target while the left mouse button is held. OnClick_Press records the starting cursor
 * position on press and turns tracking off on release.
 */
using UnityEngine;

public class CRonateRoot : MonoBehaviour
{
    public Transform tranTarget;
    private Vector3 vPreMousePos;
    private bool bStart = false;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (bStart && tranTarget != null && Input.GetKey(KeyCode.Mouse0))
        {
            Vector3 vecMouseDelta = Input.mousePosition - vPreMousePos;
            // One degree per pixel of horizontal movement, reversed, about the target's local up
            // axis.
            tranTarget.Rotate(Vector3.up ,-vecMouseDelta.x);
            vPreMousePos = Input.mousePosition;
        }
	}

    void OnClick_Press(GameObject go, bool bPress)
    {
        if (bPress)
        {
            vPreMousePos = Input.mousePosition;
            bStart = true;
        }
        else
        {
            bStart = false;
        }
    }

    void OnClick_Drag(GameObject go)
    {
    }
}
