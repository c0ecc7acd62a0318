/*
 * Drives the scene camera, which moves freely from the keyboard axes or, once locked, eases toward
 * a target transform at a fixed offset. Start records the camera-to-pivot distance and subscribes
 * to play-mode changes. In play mode those changes take CanMove and MoveSpeed from the current
 * venue config, and outside play mode they restore free movement; neither happens while scene-view
 * input is locked. LateUpdate moves the camera only when it is unlocked, the scene view is active
 * with the pointer over it, and the ignore key is up. A step is dropped entirely if it would leave
 * the cube bounded by limitDis.
 */
using UnityEngine;

namespace ElraVex
{
    public class TA_SceneCamera : TA_MonoBehaviourSingleton<TA_SceneCamera>
    {
        public SimpleTouchController leftController;

        private Vector3 originalPosition;
        private Quaternion originalRotation;

        private Transform m_lockTargetTrans;
        /// <summary>
        /// Set in LockCamera as camera position minus target position, so following keeps the
        /// camera's relative placement at lock time.
        /// </summary>
        private Vector3 lock_OffSet;

        public float MoveSpeed = 15;
        /// <summary>
        /// Used as a Lerp fraction per second: at 60 fps, 10/60 closes about 17% of the remaining
        /// gap each frame.
        /// </summary>
        private float lockSpeed = 10;

        /// <summary>
        /// 场景内容，客户端内不可移动
        /// </summary>
        public bool CanMove = true;

        // 这个是相机的轨道围绕点，相机实际并没有绕这个点转动
        private Vector3 pivot = Vector3.zero;
        private float distanceToCamera = 10;

        /// <summary>
        /// Half-width of the allowed cube; comparisons are strict, so a coordinate of exactly ±5000
        /// is rejected.
        /// </summary>
        private float limitDis = 5000f;

        [HideInInspector]
        public KeyCode ignoreKey = KeyCode.LeftControl;


        public Transform LockTargetTrans
        {
            get { return m_lockTargetTrans; }
        }
        private void Start()
        {
            distanceToCamera = Vector3.Distance(pivot, Camera.main.transform.position);
            TA_EditorApplication.PlaymodeStateChanged += OnPlaymodeStateChanged;

            // Save the current camera position locally
            originalPosition = transform.position;
            originalRotation = transform.rotation;
        }

        private void OnPlaymodeStateChanged()
        {
            if (TA_EditorApplication.IsPlaying)
            {
                TA_VenueConfigData venueConfig = TA_SceneManager.Instance.GetCurrentVenueConfigData();
                // While scene-view input is locked, CanMove is left as it is instead of being
                // taken from the venue config.
                if (!TA_Editor.Instance.SceneView.Is_LockInput)
                {
                    CanMove = venueConfig.CameraMovable;
                    MoveSpeed = venueConfig.CameraMoveSpeed;
                }
            }
            else
            {
                if (!TA_Editor.Instance.SceneView.Is_LockInput)
                {
                    CanMove = true;
                    TA_EditorTopToolPanel.instance.SetLockGameObjectState(false);
                }
            }
        }

        private void LateUpdate()
        {
            if (!CanMove && LockTargetTrans != null)
            {
                // Locked following runs before the CanMove check below returns, so only this
                // branch acts while locked.
                transform.position = Vector3.Lerp(transform.position, LockTargetTrans.position + lock_OffSet, Time.deltaTime * lockSpeed);
            }
            //改变相机位置
            if (!CanMove)
                return;

            if (TA_EditorApplication.ActiveWindowType != EditorWindowType.SceneView || !TA_EditorApplication.IsPointerOverWindow(EditorWindowType.SceneView))
                return;

            if (Input.GetKey(ignoreKey))
                return;

            NormalMove();
        }

        /// <summary>
        /// 键盘移动
        /// </summary>
        private void NormalMove()
        {
            ControlToMove(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"), MoveSpeed);
        }

        private void ControlToMove(float x, float y, float z, float speed)
        {
            // Example: Vertical axis 1, speed 15 and deltaTime 0.02 move the camera 0.3 units
            // along its own forward.
            var targetPos = transform.position + transform.TransformDirection(new Vector3(x, y, z)) * speed * Time.deltaTime;
            if (LimitCamera(targetPos))
            {
                transform.position = targetPos;
                // Keeps the pivot distanceToCamera units straight ahead after each accepted step.
                pivot = transform.position + transform.forward * distanceToCamera;
            }
            else
            {
                return;
            }
        }

        public bool LimitCamera(Vector3 tar)
        {
            //场景有限制，无法走到界外
            if (tar.x > -limitDis && tar.x < limitDis
                && tar.y > -limitDis && tar.y < limitDis
                 && tar.z > -limitDis && tar.z < limitDis)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 初始化相机位置
        /// </summary>
        public void resetCameraTrans(TA_Transform mainCameraLoadTrans)
        {
            if (mainCameraLoadTrans == null)
                return;

            transform.SetTRS(mainCameraLoadTrans);

        }
        public void resetCameraTrans(Vector3 pos, Vector3 rotate)
        {
            transform.position = pos;
            // Rotate adds these Euler angles to the current rotation, so repeated calls accumulate
            // rather than set an absolute angle.
            transform.Rotate(rotate);
        }

        public void LockCamera(Transform lockTargetTrans)
        {
            CanMove = false;
            m_lockTargetTrans = lockTargetTrans;
            // The target must be non-null, because the offset is read through the property right
            // after the field is assigned.
            lock_OffSet = transform.position - LockTargetTrans.position;
        }

        public void UnLockCamera()
        {
            CanMove = true;
            // Unlocking leaves the camera where following placed it and does not return to the
            // position it had when locked.
            m_lockTargetTrans = null;
        }

        /// <summary>
        /// 单独设置相机角度
        /// </summary>
        public void SetRotate(Quaternion rota)
        {
            // Keeps the position and replaces the rotation, and the scale passed here is always
            // one.
            transform.SetTRS(new TA_Transform(transform.position, rota, Vector3.one));
        }
    }
}
