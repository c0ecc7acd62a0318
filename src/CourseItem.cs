/*
 * A clickable row in the course list. SetData fills the localized hour label and course name from
 * a course record. Enter and OnSelect pass clicks to whichever handlers the owner assigned. The
 * background colour shows hover and selection state, and hover tinting is skipped while the row is
 * selected so pointer events do not overwrite the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class CourseItem : MonoBehaviour
{
    public Text textCourseIndex;
    public Text textCourseName;
    public Image imgBG;

    private bool isSelected = false;

    private int index;

    public VoidDelegate onClickEnter;
    public VoidDelegate onClickSelect;

    public CourseItemJsonData data;

    // Use this for initialization
    void Start()
    {
        
    }

    public void SetData(CourseItemJsonData _data, int _index)
    {
        data = _data;
        // The record is the caller's object, so its index is changed in place to be 1-based, while
        // the row's own index stays 0-based; for _index 0, data.index becomes 1 and the label
        // shows "01".
        data.index = _index + 1;
        index = _index;
        textCourseIndex.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString("COURSE_HOUR") + " " + (index + 1).ToString().PadLeft(2,'0');
        // The name key joins the course name with the padded 1-based position; for example, name
        // "X" at _index 2 gives "X_NAME_03".
        textCourseName.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString(data.name + "_NAME_" + (index + 1).ToString().PadLeft(2,'0'));
    }

    public void Enter()
    {
        if (onClickEnter != null)
        {
            onClickEnter(this);
        }
    }

    public void OnHover()
    {
        // Only an unselected row is tinted, so the selection colour set by SetSelect stays while
        // hovered.
        if (!isSelected)
        {
            imgBG.color = new Color(0.95f, 0.95f, 0.95f);
        }
    }

    public void OnHoverExit()
    {
        if (!isSelected)
        {
            imgBG.color = Color.white;
        }
    }

    public void OnSelect()
    {
        if (onClickSelect != null)
        {
            onClickSelect(this);
        }
    }

    public void SetSelect(bool _isSelect)
    {
        isSelected = _isSelect;
        if (isSelected)
        {
            imgBG.color = new Color(255f / 255f, 210f / 255f, 54f / 255f);
        }
        else
        {
            imgBG.color = Color.white;
        }
    }

    //定义委托
    public delegate void VoidDelegate(CourseItem item);
}
