// Runtime-editor layer of the project: the selection gizmo.
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// Put on each selected object by TA_EditorSelection. While the left mouse button is held
    /// after a press in the scene view, the mouse movement moves, rotates or scales the object
    /// according to TA_EditorRunTimeTools.Current; each finished drag that changed the object is
    /// one undo record.
    /// </summary>
    public class TA_SelectionGizmo : MonoBehaviour
    {
        /// <summary>
        /// Degrees of turn per pixel of horizontal mouse movement.
        /// </summary>
        public float RotateSpeed = 0.5f;
        /// <summary>
        /// Relative size change per pixel of mouse movement (right or up grows).
        /// </summary>
        public float ScaleSpeed = 0.01f;
        public float MinScale = 0.05f;

        // Set when the selection has let go of this object and it is being destroyed.
        internal bool Removing;

        private bool m_wasDown;
        private bool m_dragging;
        private bool m_changed;
        private Vector3 m_lastMouse;
        private Vector3 m_startPosition;
        private Quaternion m_startRotation;
        private Vector3 m_startScale;

        private void Awake()
        {
            // The camera-lock button offers to follow the selected object.
            TA_ExposeToEditor expose = GetComponent<TA_ExposeToEditor>();
            if (expose != null && !TA_EditorApplication.IsPlaying && TA_EditorTopToolPanel.instance != null)
            {
                TA_EditorTopToolPanel.instance.SetLockCamBtnState(true, expose);
            }
        }

        private void Update()
        {
            bool down = Input.GetMouseButton(0);
            if (down && !m_wasDown)
            {
                TryBeginDrag();
            }
            else if (m_dragging)
            {
                if (!down || TA_EditorApplication.IsPlaying || Removing)
                {
                    EndDrag();
                }
                else
                {
                    DragStep();
                }
            }
            m_wasDown = down;
        }

        private void OnDisable()
        {
            if (m_dragging)
            {
                EndDrag();
            }
            m_wasDown = false;
        }

        private void TryBeginDrag()
        {
            if (Removing || TA_EditorApplication.IsPlaying || TA_EditorRunTimeTools.Current == EditorRuntimeTool.View)
            {
                return;
            }
            if (!TA_EditorApplication.IsPointerOverWindow(EditorWindowType.SceneView))
            {
                return;
            }
            // A press on another actor is meant to select that one, not to drag this one.
            if (TA_EditorApplication.PointerUIObject() == null)
            {
                TA_ExposeToEditor pressed = TA_EditorApplication.PointerActor();
                if (pressed != null && pressed.gameObject != gameObject)
                {
                    return;
                }
            }
            m_dragging = true;
            m_changed = false;
            m_lastMouse = Input.mousePosition;
            m_startPosition = transform.position;
            m_startRotation = transform.rotation;
            m_startScale = transform.localScale;
        }

        private void DragStep()
        {
            Vector3 mouse = Input.mousePosition;
            float dx = mouse.x - m_lastMouse.x;
            float dy = mouse.y - m_lastMouse.y;
            if (dx == 0 && dy == 0)
            {
                return;
            }
            switch (TA_EditorRunTimeTools.Current)
            {
                case EditorRuntimeTool.Move:
                    transform.position = transform.position + GroundDelta(m_lastMouse, mouse);
                    break;
                case EditorRuntimeTool.Rotate:
                    transform.Rotate(Vector3.up * (-dx * RotateSpeed));
                    break;
                case EditorRuntimeTool.Scale:
                    float factor = Mathf.Max(0.1f, 1f + (dx + dy) * ScaleSpeed);
                    Vector3 scale = transform.localScale * factor;
                    if (Mathf.Min(Mathf.Abs(scale.x), Mathf.Min(Mathf.Abs(scale.y), Mathf.Abs(scale.z))) >= MinScale)
                    {
                        transform.localScale = scale;
                    }
                    break;
                default:
                    return;
            }
            m_changed = true;
            m_lastMouse = mouse;
        }

        private void EndDrag()
        {
            m_dragging = false;
            if (m_changed)
            {
                m_changed = false;
                TA_EditorUndo.RecordTransform(transform, m_startPosition, m_startRotation, m_startScale);
            }
        }

        /// <summary>
        /// World movement that keeps the object under the pointer on the horizontal plane at its
        /// height; where that plane cannot be hit, the movement follows the camera's axes.
        /// </summary>
        private Vector3 GroundDelta(Vector3 fromMouse, Vector3 toMouse)
        {
            Camera camera = TA_EditorApplication.ActiveSceneCamera;
            float dx = toMouse.x - fromMouse.x;
            float dy = toMouse.y - fromMouse.y;
            if (camera == null)
            {
                return new Vector3(dx, 0, dy) * 0.01f;
            }
            float height = transform.position.y;
            Vector3 from, to;
            if (HitHeight(camera.ScreenPointToRay(fromMouse), height, out from) &&
                HitHeight(camera.ScreenPointToRay(toMouse), height, out to))
            {
                return to - from;
            }
            float distance = Vector3.Distance(camera.transform.position, transform.position);
            Vector3 forward = camera.transform.forward;
            forward.y = 0;
            forward = forward.magnitude > 0.01f ? forward.normalized : Vector3.forward;
            Vector3 right = camera.transform.right;
            return (right * dx + forward * dy) * (distance * 0.002f);
        }

        private static bool HitHeight(Ray ray, float height, out Vector3 point)
        {
            point = Vector3.zero;
            if (Mathf.Abs(ray.direction.y) < 0.0001f)
            {
                return false;
            }
            float t = (height - ray.origin.y) / ray.direction.y;
            if (t <= 0 || t > 1000f)
            {
                return false;
            }
            point = ray.origin + ray.direction * t;
            return true;
        }
    }
}
