using UnityEngine;

/// <summary>
/// 吊钩：游戏开始后，Horizontal/Vertical移动吊钩，按住空格下降、松开上升；碰到集装箱就吊起，
/// 吊着时按空格放下，集装箱落下后由TaDiaoPropContainer报告结果。
/// </summary>
public class TaDiaoDiaoGou : MonoBehaviour {
	public	TaDiaoGameController	f_gameController;
	[Tooltip("吊钩移动速度")]
	public	float					f_moveSpeed;
	[Tooltip("吊钩升降速度")]
	public	float					f_liftSpeed;
	[Tooltip("吊钩最低高度")]
	public	float					f_minHeight;
	[Tooltip("吊钩最高高度")]
	public	float					f_maxHeight;

	//吊着的集装箱
	private	Rigidbody				f_container;
	//集装箱相对吊钩的位置
	private	Vector3					f_containerOffset;

	void Update () {
		if (!f_gameController.f_isGameStart){
			return;
		}
		Vector3 pos = transform.position;
		pos.x += Input.GetAxis("Horizontal") * Time.deltaTime * f_moveSpeed;
		pos.z += Input.GetAxis("Vertical") * Time.deltaTime * f_moveSpeed;
		float lift = Input.GetKey(KeyCode.Space) && !f_container ? -f_liftSpeed : f_liftSpeed;
		pos.y = Mathf.Clamp(pos.y + lift * Time.deltaTime, f_minHeight, f_maxHeight);
		transform.position = pos;
		if (!f_container){
			return;
		}
		f_container.transform.position = pos + f_containerOffset;
		if (Input.GetKeyDown(KeyCode.Space)){
			f_container.isKinematic = false;
			f_container = null;
		}
	}

	void OnTriggerEnter(Collider _other){
		if (!f_container && _other.CompareTag(TaDiaoStringConfig.TagString.PropContainer)){
			f_container = _other.GetComponent<Rigidbody>();
			f_container.isKinematic = true;
			f_containerOffset = _other.transform.position - transform.position;
		}
	}
}
