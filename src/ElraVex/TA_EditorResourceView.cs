/*
 * Collapses and expands a panel by playing one DOTweenAnimation forward or backward from a button,
 * and can switch the GameObject on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ElraVex
{
    public class TA_EditorResourceView : TA_EditorWindow
    {
        private bool m_show;

        public Button IndentationBtn;			// 开关按钮
        public DOTweenAnimation DoTween;		// 动效
        private bool m_isTweening;				// 动效播放状态


        bool m_viewShow = true;

        void Start()
        {
            m_show = gameObject.activeInHierarchy;

            if (IndentationBtn != null)
            {
                IndentationBtn.onClick.AddListener(OnIndentationBtnClicked);
            }
        }

        public void OnIndentationBtnClicked()
        {
            if (DoTween && !m_isTweening)
            {
                // Further clicks are blocked until OnDoTweenCompleted runs. m_viewShow flips
                // straight away, so the next accepted click plays the other way.
                m_isTweening = true;

                if (m_viewShow)
                {
                    DoTween.DOPlayForward();

                }
                else
                {
                    DoTween.DOPlayBackwards();
                }

                m_viewShow = !m_viewShow;
            }
        }
        public void OnDoTweenCompleted()
        {
            Debug.Log("OnDoTweenCompleted!");
            m_isTweening = false;
        }
        public void OnClickToggle()
        {
            // m_show begins as the active state read in Start, so the first call inverts the state
            // the object had then.
            m_show = !m_show;
            gameObject.SetActive(m_show);
        }
    }
}
