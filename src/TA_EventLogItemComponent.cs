using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 事件Log条目
/// </summary>
public class TA_EventLogItemComponent : ListViewItem
{
    public Text contentText;

    private ElraVex.EventLog m_data;

    /// <summary>
    /// 设置数据内容
    /// </summary>
    /// <param name="item"></param>
    public void SetData(ElraVex.EventLog item)
    {
        m_data = item;
        // The text is read once here, so later edits to the log show only after SetData runs
        // again.
        contentText.text = m_data.GetContent();
    }
}
