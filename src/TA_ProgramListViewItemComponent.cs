/*
 * One tile in the action tile view: it shows the localized name of an ActionInfo and passes its
 * drag events to the tile view it was given.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static EvraNor.VMAction.ActionFactory;

public class TA_ProgramListViewItemComponent : UIWidgets.ListViewItem, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    public Text Name;
    public Image ThumbnailImg;

    private ActionInfo m_itemData;
    private ElraVex.TA_ProgramTileView parent;

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// With a null dragComponent the item ignores drags; the tile view relies on this for its
    /// preview copy.
    /// </summary>
    public void SetData(ActionInfo item, ElraVex.TA_ProgramTileView dragComponent = null)
    {
        Name.text = ElraVex.TA_MonoBehaviourSingleton<ElraVex.TA_LocalizationManager>.Instance.GetString(item.displayName);
        m_itemData = item;
        parent = dragComponent;
    }

    public void OnClick()
    {
        Debug.Log("OnClicked!");
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(parent != null)
            parent.OnBeginDrag(eventData, m_itemData);
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (parent != null)
            parent.OnDrag(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (parent != null)
            parent.OnEndDrag(eventData, m_itemData);
    }
}
