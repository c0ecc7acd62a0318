/*
 * Turns a target, itself by default, about the vertical axis while the pointer drags over this
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotationModel : MonoBehaviour, IDragHandler
{
    public Transform target;
    public float speed = 1f;

	// Use this for initialization
	void Start ()
    {
        if (target == null)
        {
            target = this.transform;
        }
	}

    public void OnDrag(PointerEventData eventData)
    {
        // Pre-multiplying turns about the parent's up axis: a 10 pixel drag right at speed 1 gives
        // -5 degrees.
        target.localRotation = Quaternion.Euler(0, -0.5f * eventData.delta.x * speed, 0) * target.localRotation;
    }
}
