// Runtime-editor layer of the project: drag a model into the scene.
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// On a resource list item: BeginSpawn (drag start) loads the model, CompleteSpawn (drag end)
    /// creates it as an actor where the pointer is over the scene, records the creation for undo
    /// and selects it. A drop outside the scene view creates nothing.
    /// </summary>
    public class TA_DragDropSpawn : MonoBehaviour
    {
        private string m_name;
        private string m_showNameKey;
        private AssetType m_assetType;
        private GameObject m_resource;
        private bool m_loading;
        private bool m_dropPending;
        private Vector3 m_dropPoint;
        private int m_request;

        public void BeginSpawn(string name, string showNameKey, AssetType assetType)
        {
            m_name = name;
            m_showNameKey = showNameKey;
            m_assetType = assetType;
            m_resource = null;
            m_dropPending = false;
            int request = ++m_request;
            if (TA_SceneManager.Instance == null)
            {
                m_loading = false;
                return;
            }
            m_loading = true;
            TA_SceneManager.Instance.BeginSpawn(name, assetType, (loadedName, resource) =>
            {
                // A newer drag has begun since; this answer is stale.
                if (request != m_request)
                {
                    return;
                }
                m_loading = false;
                m_resource = resource;
                if (m_dropPending)
                {
                    m_dropPending = false;
                    Spawn(m_dropPoint);
                }
            });
        }

        public void CompleteSpawn()
        {
            if (m_name == null)
            {
                return;
            }
            if (TA_EditorApplication.IsPlaying || !TA_EditorApplication.IsPointerOverWindow(EditorWindowType.SceneView))
            {
                Cancel();
                return;
            }
            Vector3 point = DropPoint();
            if (m_resource != null)
            {
                Spawn(point);
            }
            else if (m_loading)
            {
                // The model is still loading; it is placed when it arrives.
                m_dropPending = true;
                m_dropPoint = point;
            }
            else
            {
                Cancel();
            }
        }

        private void Cancel()
        {
            m_name = null;
            m_resource = null;
            m_dropPending = false;
            m_request++;
        }

        private void Spawn(Vector3 point)
        {
            TA_SceneManager sceneManager = TA_SceneManager.Instance;
            GameObject resource = m_resource;
            string name = m_name;
            string showNameKey = m_showNameKey;
            AssetType assetType = m_assetType;
            Cancel();
            if (sceneManager == null || resource == null)
            {
                return;
            }

            GameObject actorObject = sceneManager.CreateActor(showNameKey, name, name, assetType, resource, Vector3.zero);
            actorObject.transform.position = point;
            TA_Actor actor = actorObject.GetComponent<TA_Actor>();
            if (actor != null)
            {
                actor.AddToVM();
            }

            if (sceneManager.CheckIsChessVenue() && actor != null)
            {
                // On the board an actor needs a free square; dropped elsewhere it is removed.
                TA_ChessSceneManager.Instance.ChessVenusCheckPiece(actorObject, point);
                Chess_Piece piece = actor.ChessPos != null ? actor.ChessPos.SetChessPiece : null;
                bool free = piece != null && !piece.haveChessman;
                actor.ActorSnapChessPiece(false, true);
                if (!free)
                {
                    return;
                }
            }

            TA_EditorUndo.RecordCreated(actorObject);
            TA_EditorSelection.activeObject = actorObject;
        }

        /// <summary>
        /// The world point under the pointer: the first collider hit, else the ground plane y = 0,
        /// else a point 10 units in front of the camera.
        /// </summary>
        private static Vector3 DropPoint()
        {
            Camera camera = TA_EditorApplication.ActiveSceneCamera;
            if (camera == null)
            {
                return Vector3.zero;
            }
            RaycastHit hit;
            if (TA_EditorApplication.RaycastScene(out hit))
            {
                return hit.point;
            }
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            if (ray.direction.y < -0.0001f)
            {
                float t = -ray.origin.y / ray.direction.y;
                if (t < 1000f)
                {
                    return ray.origin + ray.direction * t;
                }
            }
            return ray.origin + ray.direction * 10f;
        }
    }
}
