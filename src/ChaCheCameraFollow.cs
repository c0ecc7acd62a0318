/*
 * Copies the position and forward direction of f_CameraPoint onto this object every LateUpdate,
 * after Update has moved that point; Start only logs an error when the point is unassigned.
 */
using UnityEngine;

public class ChaCheCameraFollow : MonoBehaviour {
    /// <summary>
    /// 相机跟随点
    /// </summary>
    public Transform f_CameraPoint;

    private void Start() {
        ConfirmTargetIsNotNull();
    }

    /// <summary>
    /// 确保目标不为空
    /// </summary>
    private void ConfirmTargetIsNotNull() {
        if (!f_CameraPoint) {
            Debug.LogError("照相机跟随点为空！");
        }
    }

    /// <summary>
    /// 跟随
    /// </summary>
    private void LateUpdate() {
        transform.position = f_CameraPoint.position;
        transform.forward = f_CameraPoint.forward;
    }
}
