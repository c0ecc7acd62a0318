/*
 * Course selection screen for the current venue. Start shows the venue's localized title,
 * description, difficulty and icon, then builds one CourseItem for each course record whose
 * courseID matches the venue's numeric enum value, and selects the first one. Each row calls back
 * into SelectCourseItem to highlight itself and show its keypoint, content and goal text. A row
 * can instead call EnterCourseItem, which stores its camera position and record in
 * TA_EditorApplication and moves to the WorkSpace scene. The row order in m_selectItems supplies
 * the two-digit suffixes of the localization keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ElraVex;
using UnityEngine;
using UnityEngine.UI;

public class CourseView : MonoBehaviour
{
    public Text textCourseName;
    public Text textCourseDes;
    public Text textCourseItemDes;
    public Text textCourseDifficulty;
    public Image imgCourseIcon;

    public Transform courseListRoot;
    public GameObject courseItemPrefab;

    /// <summary>
    /// Rows are kept in creation order, so a row's position here equals the index passed to its
    /// SetData.
    /// </summary>
    private List<CourseItem> m_selectItems = new List<CourseItem>();

    // Use this for initialization
    void Start()
    {
        TA_Venue currVenueType = TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.GetVenueTypeByName(TA_EditorApplication.CurrentVenueName);
        TA_VenueStaticConfig currVenueConfig = TA_MonoBehaviourSingleton<TA_VenueConfig>.Instance.GetVenueStaticData(currVenueType);
        // Only three venues get header text and an icon; any other venue keeps the values set in
        // the scene, but its course list is still built.
        switch (currVenueType)
        {
            case TA_Venue.Aquarium:
                textCourseName.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString("KEY_AQUARIUM");
                textCourseDes.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString("COURSE_AQUARIUM");
                textCourseDifficulty.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString("COURSE_HARD");
                // courseIconList is used as a single sprite name under Resources/CourseIcon.
                imgCourseIcon.sprite = Resources.Load<Sprite>("CourseIcon/" + currVenueConfig.courseIconList);
                break;
            case TA_Venue.Physics:
                textCourseName.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString("KEY_PHYSICS");
                textCourseDes.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString("COURSE_PHYSICS");
                textCourseDifficulty.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString("COURSE_EASY");
                imgCourseIcon.sprite = Resources.Load<Sprite>("CourseIcon/" + currVenueConfig.courseIconList);
                break;
            case TA_Venue.Port:
                textCourseName.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString("KEY_PORT");
                textCourseDes.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString("COURSE_PORT");
                textCourseDifficulty.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString("COURSE_EASY");
                imgCourseIcon.sprite = Resources.Load<Sprite>("CourseIcon/" + currVenueConfig.courseIconList);
                break;
            default:
                break;
        }
        initList();

        // When the venue has no courses, nothing is selected and the course description text is
        // left unchanged.
        if (m_selectItems.Count > 0)
        {
            SelectCourseItem(m_selectItems[0]);
        }
    }

   
    private void initList()
    {
        CourseJsonData _resArray = CourseListData.getResourceArray();

        TA_Venue currVenue = TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.GetVenueTypeByName(TA_EditorApplication.CurrentVenueName);
        // Records are matched by comparing courseID with the enum's integer as text, so a venue
        // with value 3 needs courseID "3"; "03" or " 3" would not match.
        int currVenueId = (int)currVenue;
        // Counts only the matching records, so each venue's courses are numbered from 0 no matter
        // where they sit in the shared list.
        int indexOffset = 0;
        for (int i = 0; i < _resArray.itemList.Count; i++)
        {
             if (_resArray.itemList[i].courseID.Equals(currVenueId.ToString()))
             {
                GameObject go = GameObject.Instantiate(courseItemPrefab);
                // Passing false keeps the prefab's local layout under the list root instead of
                // keeping its world position.
                go.transform.SetParent(courseListRoot, false);
                CourseItem courseItem = go.GetComponent<CourseItem>();
                courseItem.onClickEnter = EnterCourseItem;
                courseItem.onClickSelect = SelectCourseItem;
                courseItem.SetData(_resArray.itemList[i], indexOffset);
                m_selectItems.Add(courseItem);
                indexOffset++;
             }
        }
    }

    public void GoBack()
    {
        FadeTransition.instance.transitionScene("WorldMap", .5f, .5f, null,null,false);
    }

    /// <summary>
    /// camPosition must be "x,y,z", read with the invariant culture whatever the locale. Fewer than
    /// three parts throws.
    /// </summary>
    void EnterCourseItem(CourseItem l_item)
    {
        string pos = l_item.data.camPosition;
        string[] posStr = pos.Split(',');
        float posX = float.Parse(posStr[0], CultureInfo.InvariantCulture);
        float posY = float.Parse(posStr[1], CultureInfo.InvariantCulture);
        float posZ = float.Parse(posStr[2], CultureInfo.InvariantCulture);
        // Example: camPosition "1.5,2,-3" gives (1.5, 2, -3); any parts after the third are
        // ignored.
        TA_EditorApplication.VenueCameraPosition = new Vector3(posX, posY, posZ);

        TA_EditorApplication.m_currentCourseItem = l_item.data;
        FadeTransition.instance.transitionScene("WorkSpace", .5f, .5f, null, null, false);
    }

    void SelectCourseItem(CourseItem l_item)
    {
        // Walks every row so that only the given row is selected and the others are reset to
        // white; a row that is not in the list deselects all rows and leaves the description
        // unchanged.
        for (int i = 0; i < m_selectItems.Count; i++)
        {
            if (l_item == m_selectItems[i])
            {
                m_selectItems[i].SetSelect(true);
                string _content = TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("COURSE_KEYPOINT") + "\n";
                // The key suffix is the row's list position plus one, padded to two digits, which
                // is the same number SetData used for the name key; for the first row with name
                // "X" the key is "X_KEYPOINT_01".
                _content += TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(m_selectItems[i].data.name + "_KEYPOINT_" + (i + 1).ToString().PadLeft(2, '0')) + "\n \n";
                _content += TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("COURSE_CONTENT") + "\n";
                _content += TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(m_selectItems[i].data.name + "_CONTENT_" + (i + 1).ToString().PadLeft(2, '0')) + "\n \n";
                _content += TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("COURSE_GOAL") + "\n";
                _content += TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(m_selectItems[i].data.name + "_GOAL_" + (i + 1).ToString().PadLeft(2, '0'));
                textCourseItemDes.text = _content;
            }
            else
            {
                m_selectItems[i].SetSelect(false);
            }
        }
    }
}
