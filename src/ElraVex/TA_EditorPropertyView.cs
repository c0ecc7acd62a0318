/*
 * Slides a panel sideways with DOMoveX by its own scaled width to hide or reveal it, and reports
 * the visible state to TA_SceneGizmo when each slide finishes. A second button widens or narrows
 * the panel. Clicks are ignored while m_isTweening is set. OnDoTweenCompleted clears it and only
 * then flips m_viewShow, so the direction is chosen from the last finished slide. Enabling the
 * panel scrolls any child ScrollRect back to its top.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ElraVex
{
    public class TA_EditorPropertyView : TA_EditorWindow
    {
        private bool m_show;
        private bool m_isTweening;
        public bool Showing { get; set; }

        public Button IndentationBtn;			// 开关按钮
        public DOTweenAnimation DoTween;		// 动效

        private RectTransform m_rectTrans;
        private float m_startX;
        public bool b_rewind;
        int rewind = 1;
        bool b_Showing = false; 
        bool m_viewShow = true;


        public Button widthChange;
        public float widthChangeLength;
        bool widthLong = false ;

        public Transform icon;
        private void OnEnable()
        {
            if (transform.GetComponentInChildren<ScrollRect>() != null)
            {
                transform.GetComponentInChildren<ScrollRect>().normalizedPosition = new Vector2(0, 1);
            }
        }
        void Start()
        {
            // With b_rewind set, rewind is -1 and every slide goes the other way. b_Showing then
            // starts false.
            rewind = b_rewind ? -1 : 1;
            b_Showing = !b_rewind;

            m_show = gameObject.activeInHierarchy;

            if (IndentationBtn != null)
            {
                IndentationBtn.onClick.AddListener(OnIndentationBtnClicked);
            }

            m_rectTrans = gameObject.GetComponent<RectTransform>();
            m_startX = m_rectTrans.position.x;

            if (TA_SceneGizmo.Instance != null)
            {
                TA_SceneGizmo.Instance.OnLeftGizmo = true;
            }
            if (widthChange!=null)
            {
                // Clicks alternate between growing and shrinking: the first adds widthChangeLength
                // to the width and the next subtracts it, so two clicks restore the original size.
                widthChange.onClick.AddListener(() => {
                    widthLong = !widthLong;
                    int direction = widthLong ? 1 : -1;
                    icon.Rotate(Vector3.forward * 180f);
                    GetComponent<RectTransform>().sizeDelta += new Vector2(widthChangeLength * direction,0f);
                });
            }
        }

        public void OnIndentationBtnClicked()
        {
            // DoTween is only checked for being assigned. The movement itself is built below with
            // DOMoveX.
            if (DoTween && !m_isTweening)
            {
                m_isTweening = true;
                // The start is captured again on each click, so the slide is relative to where the
                // panel is now.
                m_startX = m_rectTrans.position.x;
                float rectTransWith = m_rectTrans.rect.width;
                float canvasScale = TA_Editor.Instance.CanvasRectTrans.localScale.x;
                if (m_viewShow)
                {
                    Debug.Log(" m_rectTrans.position.x: " + m_rectTrans.position.x+"   rectrans width "+ rectTransWith+ ", scale :  "+ canvasScale);
                    // The width is scaled by the canvas x scale because DOMoveX moves world
                    // position. For example, width 400, scale 0.5 and rewind 1 move the panel from
                    // startX to startX + 200 over one second.
                    m_rectTrans.DOMoveX(m_startX + rewind * rectTransWith*canvasScale, 1, false)
                     .SetEase(Ease.InOutQuint)
                     .OnStart(OnDoTweenStart)
                     .OnUpdate(OnDoTweenUpdate)
                     .OnComplete(OnDoTweenCompleted);
                }
                else
                {
                    m_rectTrans.DOMoveX(m_startX - rewind * rectTransWith * canvasScale, 1, false)
                        .SetEase(Ease.InOutQuint)
                        .OnUpdate(OnDoTweenUpdate)
                        .OnComplete(OnDoTweenCompleted); 
                }
            }
        }

        public void OnDoTweenStart()
        {
            Debug.Log("OnDoTweenStart!");
        }

        public void OnDoTweenCompleted()
        {
            Debug.Log("OnDoTweenCompleted!");
            m_isTweening = false;
            m_viewShow = !m_viewShow;

            b_Showing = !b_Showing;
            if (TA_SceneGizmo.Instance!=null)
            {
                TA_SceneGizmo.Instance.OnLeftGizmo=m_viewShow;
            }
            Debug.Log(b_Showing);
        }

        public void OnDoTweenUpdate()
        {
        }

        public void OnClickToggle()
        {
            m_show = !m_show;
            gameObject.SetActive(m_show);
        }

    }
}
