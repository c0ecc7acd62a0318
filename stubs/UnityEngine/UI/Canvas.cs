// Stand-in for UnityEngine's Canvas, RenderMode and CanvasGroup (engine not available here).
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    /// <summary>
    /// A root screen-space canvas covers the screen: its rect is Screen.width x Screen.height
    /// centred on the screen, so its children's world units are pixels. Nothing is drawn.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public int sortingOrder;

        internal bool isRootCanvas
        {
            get
            {
                Transform parent = transform.parent;
                return parent == null || parent.GetComponentInParent<Canvas>() == null;
            }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    var canvas = t.GetComponent<Canvas>();
                    if (canvas != null)
                    {
                        root = canvas;
                    }
                }
                return root;
            }
        }

        private bool m_Driving;

        internal void DriveRect()
        {
            var rt = transform as RectTransform;
            if (m_Driving || rt == null || renderMode == RenderMode.WorldSpace || !isRootCanvas)
            {
                return;
            }
            m_Driving = true;
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            var centre = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            if (rt.position != centre)
            {
                rt.position = centre;
            }
            if (rt.localScale != Vector3.one)
            {
                rt.localScale = Vector3.one;
            }
            m_Driving = false;
        }
    }
}

namespace UnityEngine
{
    /// <summary>Group alpha of the UI below it (data only: nothing is drawn).</summary>
    public class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}
