using ElraVex;
using UIWidgets;

/// <summary>
/// Lists recent projects from the project manager at Start, after base setup. A null result leaves
/// the data source unchanged. Each row is bound through the component's own SetData.
/// </summary>
public class TA_RecentOpenedProjectListView : ListViewCustom<TA_RecentOpenedProjectItemComponent, TA_RecentOpenedProjectItem> {

    public override void Start()
    {
        base.Start();
        var itemList = TA_ProjectManager.Instance.LoadRecentOpenedProject();
        if(itemList != null)
        DataSource = itemList.ToObservableList();
    }

    protected override void SetData(TA_RecentOpenedProjectItemComponent component, TA_RecentOpenedProjectItem item)
    {
        base.SetData(component, item);
        component.SetData(item);
    }
}
