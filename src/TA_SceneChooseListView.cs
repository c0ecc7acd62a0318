/*
 * List view for scene choices. SetDataSource wraps the given list as the list's data source.
 * SetData binds each non-null row component to its item after base binding.
 */
using System.Collections.Generic;
using UIWidgets;

public class TA_SceneChooseListView : ListViewCustom<TA_SceneChooseItemComponent, TA_SceneChooseItem>
{
	public void SetDataSource(List<TA_SceneChooseItem> dList)
    {
        DataSource = dList.ToObservableList();
    }

    protected override void SetData(TA_SceneChooseItemComponent component, TA_SceneChooseItem item)
    {
        base.SetData(component, item);
        if (component != null)
        {
          component.SetData(item);
        }
    }
}
