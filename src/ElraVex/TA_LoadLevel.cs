/*
 * Moves from the current view into a venue. It records the venue name and a visit event on the
 * project manager, then fades to WorkSpace when the venue's static config has no course icon list,
 * or to CourseList otherwise. m_isLoading is set on the first call and never cleared here, so each
 * component starts at most one transition.
 */
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// 场景切换
    /// </summary>
    public class TA_LoadLevel : MonoBehaviour
    {
        [SerializeField]
        public TA_Venue Venue;

        string LevelName = "CourseList";

        private bool m_isLoading = false;

        /// <summary>
        /// 加载场景
        /// </summary>
        public void LoadLevel()
        {
            if (!string.IsNullOrEmpty(LevelName) && m_isLoading == false)
            {
                m_isLoading = true;
                TA_EditorApplication.CurrentVenueName = TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.GetVenueNameByType(Venue);
                EventLog log = new EventLog(EventLogType.Event_VisitVenue, TA_EditorApplication.CurrentVenueName, string.Empty, string.Empty);
                TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.AddEventLog(log);

                TA_VenueStaticConfig venueStaticData = TA_MonoBehaviourSingleton<TA_VenueConfig>.Instance.GetVenueStaticData(Venue);
                //进入场馆即工作台----直接进入工作台
                if (string.IsNullOrEmpty(venueStaticData.courseIconList))
                {
                    FadeTransition.instance.transitionScene("WorkSpace", 0.5f, 0.5f);
                    // Takes the first background item, so a venue without course icons needs at
                    // least one entry in VenueSceneBgItemList.
                    TA_EditorApplication.VenueCameraPosition = venueStaticData.VenueSceneBgItemList[0].cameraPosConfig;
                }
                //场馆中有课程并有工作台，进入选择场馆课程
                else
                {
                    FadeTransition.instance.transitionScene("CourseList", 0.5f, 0.5f);
                }
            }
        }
    }
}
