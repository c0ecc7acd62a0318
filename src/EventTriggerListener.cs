/*
 * Lets code subscribe plain delegates to pointer and selection events on any GameObject. Get
 * attaches or reuses one listener component, and each EventTrigger override invokes its delegate
 * if one is set. Most delegates receive the listener's own GameObject, but onReleaseWithData
 * receives the raw pointer data instead.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 事件监听
/// 
/// 用例，例如需要在已有按钮上已处理其它相同事件同时也需要处理按钮点击事件
/// EventTriggerListener.Get(this.BtnSellIcon.gameObject).onClick += OnItemClicked;
/// </summary>
public class EventTriggerListener : EventTrigger
{

    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onPress;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onRelease;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;
    public PointerEventDataDelegate onReleaseWithData;
    public delegate void PointerEventDataDelegate(PointerEventData pointer);

    /// <summary>
    /// Reusing an existing component means repeated Get calls on one object add handlers with += to
    /// the same delegates instead of stacking listeners.
    /// </summary>
    static public EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
            listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    /// <summary>
    /// The base EventTrigger methods are not called, so entries configured in EventTrigger's own
    /// trigger list do not fire for these events.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
            onClick(gameObject);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {

        if (onPress != null)
            onPress(gameObject);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {

        if (onEnter != null)
            onEnter(gameObject);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {

        if (onExit != null)
            onExit(gameObject);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {

        if (onRelease != null)
            onRelease(gameObject);
        // onRelease runs before onReleaseWithData for the same pointer-up.
        if (onReleaseWithData != null)
            onReleaseWithData(eventData);
    }

    public override void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null)
            onSelect(gameObject);
    }

    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null)
            onUpdateSelect(gameObject);
    }
}
