/*
 * Collapses and expands a panel by playing one DOTweenAnimation forward or backward from a button,
 * and can also switch the whole GameObject on and off. Start wires up the button. The click
 * handler flips the direction flag at once, while m_isTweening stays set until OnDoTweenCompleted
 * clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ElraVex
{
    public class TA_EditorLeftPropertyView : TA_EditorWindow
    {
        private bool m_show;

        public Button IndentationBtn;			// 开关按钮
        public DOTweenAnimation DoTween;		// 动效
        private bool m_isTweening;				// 动效播放状态


        bool m_viewShow = true;

        public Transform icon;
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
                m_isTweening = true;

                // m_viewShow starts true, so the first click plays forward. The icon turns 180
                // degrees on either branch, so two clicks bring it back.
                if (m_viewShow)
                {
                    DoTween.DOPlayForward();
                    icon.Rotate(Vector3.forward*180f);

                }
                else
                {
                    DoTween.DOPlayBackwards();
                    icon.Rotate(Vector3.forward * 180f);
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
            m_show = !m_show;
            gameObject.SetActive(m_show);
        }
    }
}
