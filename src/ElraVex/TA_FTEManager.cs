/*
 * Runs the first-time guide and its intro video. The singleton holds the per-step configuration,
 * and it passes resume and waiting queries to the current TA_FTEGuide. The video panel is built
 * from a prefab on first use, looked up by child names, then reused by switching it active.
 * Showing the panel fades in the backdrop, scales up the player and hides the loading image once
 * the video is prepared. The jump button stops playback, animates the panel away and then marks
 * the FTE finished on TA_ProjectManager.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ElraVex.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

namespace ElraVex
{
    /// <summary>
    /// One entry per guide step. TA_FTEGuide reads entry step-1 for step number step, so the list
    /// order decides which entry a step uses; StepId is not consulted.
    /// </summary>
    [System.Serializable]
    public class FTEStepItem
    {
        /// <summary>
        /// 步骤 Id
        /// </summary>
        public int StepId;

        /// <summary>
        /// 需要高亮的 物体 路径
        /// </summary>
        public string HightSpriteId;

        /// <summary>
        /// 指示的文字早Localization里面的Key值
        /// </summary>
        public string IndicationKeyId;

        /// <summary>
        /// 上面提示框的锚布局
        /// </summary>
        public AnchorType Anchor;

        /// <summary>
        /// 如果不需要高亮只需要平移 填写该值
        /// </summary>
        public Vector2 TransOffset;

        /// <summary>
        /// 透明的Btn进行高亮
        /// </summary>
        public GameObject HighlightGo;

        /// <summary>
        /// NPC的位置，通过他的位置来移动
        /// </summary>
        public Transform NPCTrans;
        
    }

    /// <summary>
    /// FTE管理器
    /// </summary>
    public class TA_FTEManager : TA_MonoBehaviourSingleton<TA_FTEManager>
    {
        /// <summary>
        /// 静态 步骤配置
        /// </summary>
        [SerializeField]
        public List<FTEStepItem> FTEStepStaticConfig;

        /// <summary>
        /// 加载的FTE引导界面预制体
        /// </summary>
        public TA_FTEGuide FTEGuidePrefab;

        /// <summary>
        /// 当前FTE Guide界面
        /// </summary>
        TA_FTEGuide m_guide;
        /// <summary>
        /// FTE 当前步骤
        /// </summary>
        int m_curStep = 1;

        public override bool CustomDontDestroyOnLoad
        {
            get
            {
                return true;
            }
        }

        public bool IsDoingFTE
        {
            get
            {
                // This is true only while the guide waits at step 4; false when there is no guide.
                return IsWaitingPlayerOp();
            }
        }

        /// <summary>
        /// FTE 视频地址
        /// </summary>
        public const string FTE_VIDEO_URL = "http://videos.example/help.mp4";

        /// <summary>
        /// FTE电影 预制体
        /// </summary>
        public GameObject FTEMoviePanelPrefab;

        /// <summary>
        /// 加载的FTE Movie背景
        /// </summary>
        GameObject m_movieBackP;

        /// <summary>
        /// FTE Movie背景 图
        /// </summary>
        Image m_movieBackP_Image;

        /// <summary>
        /// 动画加载中
        /// </summary>
        GameObject m_loadingImage;

        /// <summary>
        /// 动画播放界面
        /// </summary>
        Transform m_moviePlayP;

        /// <summary>
        /// 动画播放物体
        /// </summary>
        VideoPlayer guideMovie;

        /// <summary>
        /// 动画播放回退按钮
        /// </summary>
        Button movieBackBtn;

        /// <summary>
        /// FTE完成后更改标识Key
        /// </summary>
        string m_fteFinishStorageKey;

        /// <summary>
        /// 是否正在执行FTE
        /// </summary>
        bool m_isDoingFTE;

        #region 电影界面控制
        /// <summary>
        /// 淡入淡出时间
        /// </summary>
        float tweenTime = 0.7f;
        #endregion

        void Start()
        {
        }


        /// <summary>
        /// 是否检查 新手引导 界面
        /// </summary>
        public void CheckLoadGuidePanel()
        {
            string venueName = TA_EditorApplication.CurrentVenueName;
            // The venue name is compared with the enum member's ToString() text, so it must match
            // that text exactly, case included.
            if (!string.IsNullOrEmpty(venueName))
            {
                // 每个地点对应的FTE结束方式
                if (venueName == TA_Venue.Sandbox.ToString())
                {
                    return;
                }
            }
        }

        #region 电影控制 界面

        /// <summary>
        /// 加载动画界面
        /// </summary>
        private void LoadMoviePanel()
        {
            // The first call builds the panel under this manager and caches its parts by child
            // name. Child 0 is the play area, which must contain MoviePlayTarget with a
            // VideoPlayer; that object in turn holds JumpButton and LoadingRawImage. Later calls
            // only reactivate the cached panel.
            if (m_movieBackP == null)
            {
                m_movieBackP = Instantiate(FTEMoviePanelPrefab);
                m_movieBackP.transform.SetParent(transform, false);
                m_movieBackP_Image = m_movieBackP.GetComponent<Image>();
                m_moviePlayP = m_movieBackP.transform.GetChild(0);

                if (movieBackBtn == null)
                {
                    guideMovie = m_moviePlayP.Find("MoviePlayTarget").GetComponent<VideoPlayer>();
                    movieBackBtn = guideMovie.transform.Find("JumpButton").GetComponent<Button>();
                    // This branch runs only while movieBackBtn is unset, so the close listener is
                    // added once.
                    movieBackBtn.onClick.AddListener(CloseMoviePanel);

                    if (m_loadingImage == null)
                    {
                        m_loadingImage = guideMovie.transform.Find("LoadingRawImage").gameObject;
                    }
                }
            }
            else
            {
                m_movieBackP.SetActive(true);
            }

            // The panel exists by now, so ShowMoviePanel does not call back here; it plays the
            // default video address.
            ShowMoviePanel(FTE_VIDEO_URL);

            m_isDoingFTE = true;
        }

        private void LoadVideoType(VideoType curType)
        {
            switch (curType)
            {
                case VideoType.Local:
                    guideMovie.source = VideoSource.VideoClip;
                    break;
                case VideoType.WebHttp:
                    guideMovie.source = VideoSource.Url;
                    guideMovie.url = FTE_VIDEO_URL;
                    break;
                default:
                    break;
            }
        }

        public void ShowMoviePanel(string url)
        {
            // Before the first load, LoadMoviePanel builds the panel and already plays the default
            // address; this call then continues and restarts playback with the given url.
            if (m_movieBackP == null)
            {
                LoadMoviePanel();
            }
            guideMovie.source = VideoSource.Url;
            guideMovie.url = url;
            // Prepare loads asynchronously; the prepareCompleted handler added below hides the
            // loading image once loading is done.
            guideMovie.Prepare();

            m_movieBackP.SetActive(true);
            m_loadingImage.SetActive(true);
            // The backdrop starts fully transparent and fades to 0.8 alpha over tweenTime (0.7 s),
            // while the play area grows from scale 0 to 1 over the same time.
            m_movieBackP_Image.color = Color.clear;
            m_movieBackP_Image.DOFade(0.8f, tweenTime);

            // Releasing the target RenderTexture discards its old contents before the new video
            // starts.
            guideMovie.targetTexture.Release();

            guideMovie.Play();

            m_moviePlayP.transform.localScale = Vector3.zero;
            m_moviePlayP.transform.DOScale(1f, tweenTime);

            guideMovie.prepareCompleted += OnMovieCompeleted;
        }

        private void OnMovieCompeleted(VideoPlayer cur)
        {
            m_loadingImage.SetActive(false);
        }

        private void CloseMoviePanel()
        {
            guideMovie.Stop();
            guideMovie.prepareCompleted -= OnMovieCompeleted;

            m_movieBackP_Image.DOFade(0f, tweenTime);
            // The FTE is reported finished and the panel hidden only after the 0.7 s shrink tween
            // completes.
            m_moviePlayP.transform.DOScale(0f, tweenTime).OnComplete(() =>
            {
                FinishFTE();
                m_movieBackP.SetActive(false);
            });
        }
        #endregion

        /// <summary>
        /// 清除引导界面
        /// </summary>
        public void ClearGuide()
        {
            if (m_guide != null)
            {
                // Once the object is destroyed at the end of the frame, Unity's null comparison
                // treats m_guide as null, so IsWaitingPlayerOp returns false and ContinueFTE does
                // nothing.
                Destroy(m_guide.gameObject);
            }
        }

        /// <summary>
        /// 完成FTE
        /// </summary>
        public void FinishFTE()
        {
            TA_ProjectManager.Instance.FinishCurrentFTE = true;
        }

        /// <summary>
        /// 继续FTE
        /// </summary>
        public void ContinueFTE()
        {
            // Resume at the step after the step-4 wait; without a guide there is nothing to resume.
            if (m_guide != null)
                m_guide.SetFTEStep(5);
        }

        /// <summary>
        /// 正在等待玩家操作
        /// </summary>
        /// <returns></returns>
        public bool IsWaitingPlayerOp()
        {
            // The guide itself decides; it reports waiting only while its current step is 4.
            return m_guide != null && m_guide.IsWaitingPlayer();
        }
    }
}
