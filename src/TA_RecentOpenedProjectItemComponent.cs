/*
 * List row for a recently opened project. SetData shows the project name and save date and picks a
 * random folder icon. A click asks the project manager to open the stored path and name. The click
 * listener is tied to the enabled state so rows reused by the list never hold it twice.
 */
using System;
using System.Globalization;
using ElraVex;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TA_RecentOpenedProjectItemComponent : ListViewItem
{
    public Text PathText;
    public Text LastSaveTime;
    public Image ThumbnailImg;

    private TA_RecentOpenedProjectItem m_data;

    protected override void OnEnable()
    {
        base.OnEnable();
        onClick.AddListener(OnItemClicked);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        onClick.RemoveListener(OnItemClicked);
    }

    public void SetData(TA_RecentOpenedProjectItem item)
    {
       m_data = item;

        PathText.text = item.ProjectName;
        // SavedTime is read as a Windows file time and converted to local time, then written in
        // year-month-day form under the invariant culture.
        DateTime dt = DateTime.FromFileTime(item.SavedTime);
        LastSaveTime.text = dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        // The integer Random.Range excludes its max, so iconNumber is 1 to 8, giving icon_save01
        // to icon_save08. The icon changes each time the row is bound.
        int iconNumber = Random.Range(1, 9);
        string path = string.Format("icon_save0{0}", iconNumber);
        ThumbnailImg.sprite = Resources.Load<Sprite>("FolderIcon/" + path);
    }

    void OnItemClicked()
    {
        // A row clicked before SetData has no data and does nothing.
        if(m_data != null)
        {
            TA_ProjectManager.Instance.OnOpen(m_data.ProjectPath, m_data.ProjectName);
        }
    }

}
