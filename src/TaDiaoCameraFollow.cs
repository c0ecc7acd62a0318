/*
 * After each frame's updates, copies an assigned point's position and rotation onto this object;
 * Start logs an error if it is unset.
 */
using UnityEngine;

public class TaDiaoCameraFollow : MonoBehaviour {
	public	Transform f_CameraPoint;

	void Start () {
		DebugErrorIfParamsNull();
	}

	void DebugErrorIfParamsNull(){
		if(!f_CameraPoint){
			Debug.LogError("照相机跟随点丢失！");
		}
	}
	
	void LateUpdate () {
		transform.position			 = f_CameraPoint.position;
		transform.rotation 			 = f_CameraPoint.rotation;
	}

}
