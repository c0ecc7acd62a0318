/*
 * Shows the project's event logs in a UIWidgets list and scrolls to the newest entry. The list is
 * refilled on enable and again on each TA_ProjectManager.LoadProjectEvent. The handler is added in
 * OnEnable and removed in OnDisable, so each enabled period holds one subscription.
 */
using System.Collections.Generic;
using ElraVex;
using UIWidgets;
using UnityEngine.Events;

/// <summary>
/// 事件Log链表
/// </summary>
public class TA_EventLogListView : ListViewCustom<TA_EventLogItemComponent, ElraVex.EventLog>
{
    public override void OnEnable()
    {
        base.OnEnable();
        SetEventLog();
        TA_ProjectManager.LoadProjectEvent += SetEventLog;
    }

    public void SetEventLog()
    {
        List<ElraVex.EventLog> evenLogs = TA_ProjectManager.Instance.GetEventLogs();
        if (evenLogs != null)
        {
            DataSource = evenLogs.ToObservableList(true);

            ScrollTo(evenLogs.Count - 1);
        }
    }

    void OnDisable()
    {
        TA_ProjectManager.LoadProjectEvent -= SetEventLog;
        DataSource.Clear();
    }

    /// <summary>
    /// Set the data of the component.
    /// </summary>
    /// <param name="component">Component.</param>
    /// <param name="item">Item.</param>
    protected override void SetData(TA_EventLogItemComponent component, ElraVex.EventLog item)
    {
        base.SetData(component, item);
        component.SetData(item);
    }
}
