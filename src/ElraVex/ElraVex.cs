/*
 * A singleton renderer keeps a list of TA_IGL objects and draws them all, inside one GL matrix
 * push and pop, each time a TA_GLCamera finishes rendering, passing that camera's culling mask.
 * Cameras reach the renderer only through the static Instance, so nothing is drawn until a
 * TA_GLRenderer has run Awake. A helper class adds layer constants, tab spawning and
 * animation-name lookups.
 */
using System.Collections.Generic;
using UnityEngine;
using UIWidgets;

namespace ElraVex
{
    [ExecuteInEditMode]
    public class TA_GLCamera : MonoBehaviour
    {
        /// <summary>
        /// -1 sets every bit, so by default the mask passed to each object's Draw covers all
        /// layers.
        /// </summary>
        public int CullingMask = -1;

        void OnPostRender()
        {
            if (TA_GLRenderer.Instance != null)
                TA_GLRenderer.Instance.Draw(CullingMask);
        }
    }

    [ExecuteInEditMode]
    public class TA_GLRenderer : MonoBehaviour
    {
        static TA_GLRenderer m_instance;

        List<TA_IGL> m_renderObjects;

        public static TA_GLRenderer Instance
        {
            get { return m_instance; }
        }

        public void Add(TA_IGL gl)
        {
            // Each object is kept in the list once, so it is drawn once per camera render.
            if (m_renderObjects.Contains(gl)) return;
            m_renderObjects.Add(gl);
        }

        public void Remove(TA_IGL gl)
        {
            m_renderObjects.Remove(gl);
        }

        void Awake()
        {
            // A second renderer only logs a warning and then replaces the first as Instance.
            if (m_instance != null)
            {
                Debug.LogWarning("Another instance of TA_GLRenderer alreay exist");
            }
            m_instance = this;
            m_renderObjects = new List<TA_IGL>();
        }

        void OnDestroy()
        {
            // Only the current instance clears the static, so destroying a replaced renderer
            // leaves the newer one reachable.
            if (m_instance == this)
            {
                m_instance = null;
            }
        }

        public void Draw(int cullingMask)
        {
            if (m_renderObjects == null) return;

            GL.PushMatrix();
            // PopMatrix runs even if an object's Draw throws, which keeps the GL matrix stack
            // balanced.
            try
            {
                for (int i = 0; i < m_renderObjects.Count; i++)
                {
                    var gl = m_renderObjects[i];
                    gl.Draw(cullingMask);
                }
            }
            finally
            {
                GL.PopMatrix();
            }
        }
    }

    class TA_Helper
    {
        public static class Layer
        {
            public const int Default = 0;
            public const int Snapshot = 8;
            public const int Cache = 9;
        }

        /// <summary>
        /// Parents without keeping world position; returns null if the prefab root has no
        /// TA_ResourceTileView.
        /// </summary>
        public static TA_ResourceTileView SpawnTabGameObject(Transform parent, GameObject prefab, Tab tab, string name)
        {
            GameObject go = GameObject.Instantiate(prefab);
            go.transform.SetParent(parent, false);
            tab.Name = name;
            tab.TabObject = go;
            return go.GetComponent<TA_ResourceTileView>();
        }

        public static void SetLayerRecursively(GameObject o, int layer)
        {
            // Passing true includes inactive children, and the root itself is among the results.
            foreach (Transform trans in o.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = layer;
            }
        }

        public static List<string> GetGameObjectAnimNames(GameObject go)
        {
            List<string> animNames = new List<string>();
            if (go != null)
            {
                var anim = go.GetComponent<Animation>();
                if (anim == null) anim = go.GetComponentInChildren<Animation>();
                if (anim != null)
                {
                    int animCount = anim.GetClipCount();
                    foreach (AnimationState state in anim)
                    {
                        animNames.Add(state.name);
                    }
                }
            }
            return animNames;
        }

        public static string GetAnimNameKey(string anim)
        {
            // For example "idle" gives "KEY_ANIM_IDLE_NAME".
            return string.Format("KEY_ANIM_{0}_NAME", anim.ToUpper());
        }
    }
}
