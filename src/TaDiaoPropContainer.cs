using UnityEngine;

/// <summary>
/// 集装箱：到达船上、落到地面或离开安全区域时，向TaDiaoGameController报告一次结果
/// (by the tags in TaDiaoStringConfig.TagString).
/// </summary>
public class TaDiaoPropContainer : MonoBehaviour {
	public	TaDiaoGameController	f_gameController;

	//标记是否已经报告过结果
	private	bool				f_isCounted;

	void OnCollisionEnter(Collision _collision){
		if (_collision.gameObject.CompareTag(TaDiaoStringConfig.TagString.Ship)){
			Count(f_gameController.TransportPropContainerSuccessful);
		}else if (_collision.gameObject.CompareTag(TaDiaoStringConfig.TagString.Ground)){
			Count(f_gameController.TransportPropContainerDestroyed);
		}
	}

	void OnTriggerExit(Collider _other){
		if (_other.CompareTag(TaDiaoStringConfig.TagString.SafeRange)){
			Count(f_gameController.TransportPropContainerUnsuccessful);
		}
	}

	void Count(System.Action _outcome){
		if (f_isCounted){
			return;
		}
		f_isCounted = true;
		_outcome();
	}
}
