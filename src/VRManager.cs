/*
 * Toggles a camera rig for play sessions: startPlay records the main camera pose, places the rig
 * object there and shows it, and stopPlay restores that pose and hides it.
 */
using UnityEngine;
using ElraVex;

public class VRManager : MonoBehaviour
{
	public static VRManager instance;
	private bool isPlaying;
	public bool IsPlaying { get { return isPlaying; } }
	private Vector3 originalPosition;
	private Quaternion originalRotation;
	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
	}

	/// <summary>
	/// While playing and the scene camera allows movement, moves the rig along its
	/// _left_transform's forward and right axes by the Vertical and Horizontal inputs.
	/// </summary>
	private void LateUpdate()
	{
		if (!isPlaying)
		{
			return;
		}
		if (!TA_SceneCamera.Instance.CanMove)
		{
			return;
		}
		// Scaled by frame time so motion is per second; e.g. move speed 10 at 0.02 s per frame
		// gives 0.08 units per unit of input.
		float speed = TA_SceneCamera.Instance.MoveSpeed * 0.4f * Time.deltaTime;
		m_SolvodexCameraRig.transform.position += m_SolvodexCameraRig._left_transform.forward * speed * Input.GetAxis("Vertical");
		m_SolvodexCameraRig.transform.position += m_SolvodexCameraRig._left_transform.right * speed * Input.GetAxis("Horizontal");
	}

	public void startPlay()
	{
		originalPosition = Camera.main.transform.position;
		originalRotation = Camera.main.transform.rotation;
		ElraVex.TA_Editor.Instance.SolvodexGo.transform.position = originalPosition;
		ElraVex.TA_Editor.Instance.SolvodexGo.transform.rotation = originalRotation;
		ElraVex.TA_Editor.Instance.SolvodexGo.SetActive(true);
		isPlaying = true;
	}

	public void stopPlay()
	{
		//恢复原来Camera角度
		Camera.main.transform.position = originalPosition;
		Camera.main.transform.rotation = originalRotation;
		ElraVex.TA_Editor.Instance.SolvodexGo.SetActive(false);
		isPlaying = false;
	}
	public solvodex.SolvodexCameraRig m_SolvodexCameraRig;
}
