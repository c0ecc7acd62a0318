/*
 * Shows a shared hover tooltip once the pointer has rested on this object for delayTime seconds.
 * The tooltip RectTransform and its Text come from TA_EditorTopToolPanel.instance. InitHoverGo
 * must run before any pointer event, either from Start when isInspectorSet is true or from other
 * code. Pointer enter stores the event data and sets the text, Update counts time and then moves
 * the tooltip beside the pointer, and pointer exit resets the timer and parks the tooltip again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ElraVex;

public class TA_ShowHoverText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    private RectTransform hoverGo;
    private Vector3 textOriPos;
    private Text showText;
    //鼠标悬停在某个物体上需要持续多久才显示提示
    private float timer;
    private bool isHover;

   [HideInInspector]
    public bool isInspectorSet = false;
    [HideInInspector]
    public float delayTime = 0.5f;
    [HideInInspector]
    public string showStr;
    private PointerEventData updateEventData;

    public void InitHoverGo(string showStr) {
        hoverGo = TA_EditorTopToolPanel.instance.hoverShowTextGameObject;
        textOriPos = TA_EditorTopToolPanel.instance.hoverShowTextGameObject.position;
        showText = TA_EditorTopToolPanel.instance.hoverShowTextGameObject.GetComponentInChildren<Text>();
        // Pads two spaces on each side, so "Save" becomes "  Save  ".
        this.showStr = "  " + showStr + "  ";
    }
    private void Start() {
        if (isInspectorSet) {
            // Trim removes surrounding whitespace before the value is used as a localization key.
            InitHoverGo(TA_LocalizationManager.Instance.GetString(showStr.Trim()));//文字通过Inspecto直接赋值的情况
        }
    }
    //鼠标放在当前物体上，执行时间一帧，必须要拥有OnPointerEnter或OnPointerExit其中一个方法
    public void OnPointerEnter(PointerEventData eventData) {
        isHover = true;
        updateEventData = eventData;
        // The tooltip stays at its parked position until Update sees the delay pass.
        hoverGo.position = textOriPos;
        showText.text = showStr;
    }
    //鼠标离开当前物体，必须要拥有OnPointerEnter或OnPointerExit其中一个方法
    public void OnPointerExit(PointerEventData eventData) {
        isHover = false;
        updateEventData = null;
        // Resetting here makes every new hover wait the full delay again.
        timer = 0;
        hoverGo.position = textOriPos;
    }

    private void Update() {
        if (isHover) {
            timer += Time.deltaTime;
            if (timer >= delayTime) {
                // The pointer (100,200) with a height of 30 gives (115,170). The height comes from
                // before the resize on the next line.
                hoverGo.position = updateEventData.position - new Vector2(-15, hoverGo.sizeDelta.y);
                //限制悬浮提示窗口和里面的文本一样大
                hoverGo.sizeDelta = showText.rectTransform.sizeDelta;
            }
        }
    }
}
