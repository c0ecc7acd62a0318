/*
 * Three toggles each open a resource view inside a panel animated by one DOTween. The panel slides
 * in when the first toggle turns on and slides out once no toggle in ModelToggle's group is on;
 * between tabs, views just swap without the tween. Listeners are added in OnEnable and removed in
 * OnDisable so repeated enables do not stack handlers.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TA_EditorBottomToolPanel : MonoBehaviour
{
    public Toggle ModelToggle;
    public Toggle AudioToggle;
    public Toggle MineToggle;

    public TA_ModelResouceView ModelResViewTab;
    public TA_AudioResouceView AudioResViewTab;
    public TA_MineResouceView MineResViewTab;

    public DOTweenAnimation DoTween;
    GameObject currentShowView;
    bool m_showing = false;
    private void Awake()
    {
    }

    // Use this for initialization
    void OnEnable()
    {
        // On enable, the model view reappears if its toggle was left on, since OnDisable hid it.
        if (ModelResViewTab != null && ModelToggle.isOn)
        {
            ModelResViewTab.gameObject.SetActive(true);
        }

        if (ModelToggle != null)
        {
            ModelToggle.onValueChanged.AddListener(OnModelToggleValueChanged);
        }

        if (AudioToggle != null)
        {
            AudioToggle.onValueChanged.AddListener(OnAudioToggleValueChanged);
        }

        if (MineToggle != null)
        {
            MineToggle.onValueChanged.AddListener(OnMineToggleValueChanged);
        }
    }

    void OnDisable()
    {
        if (ModelResViewTab != null)
        {
            ModelResViewTab.gameObject.SetActive(false);
        }
        if (ModelToggle != null)
        {
            ModelToggle.onValueChanged.RemoveListener(OnModelToggleValueChanged);
        }

        if (AudioToggle != null)
        {
            AudioToggle.onValueChanged.RemoveListener(OnAudioToggleValueChanged);
        }

        if (MineToggle != null)
        {
            MineToggle.onValueChanged.RemoveListener(OnMineToggleValueChanged);
        }
    }

    void OnModelToggleValueChanged(bool value)
    {
        Debug.Log("Model view: " + value);
        if (ModelResViewTab != null)
        {
            StartCoroutine(PanelDotween(value, ModelResViewTab.gameObject));
        }
    }

    void OnAudioToggleValueChanged(bool value)
    {
        Debug.Log("Audio view: " + value);
        if (AudioResViewTab != null)
        {
            StartCoroutine(PanelDotween(value, AudioResViewTab.gameObject));
        }
    }

    void OnMineToggleValueChanged(bool value)
    {
        Debug.Log("Mine view: " + value);
        if (MineResViewTab != null)
        {
            StartCoroutine(PanelDotween(value, MineResViewTab.gameObject));
        }
    }

    IEnumerator PanelDotween(bool forward, GameObject currentTab)
    {
        // m_showing stops the slide-in from replaying when another toggle turns on while the panel
        // is open.
        if (forward && !m_showing)//当为true的时候播放
        {
            //播放动画，显示
            m_showing = true;
            DoTween.DOPlayForward();
            currentTab.SetActive(true);
        }
        else if (!ModelToggle.group.AnyTogglesOn())//三个toggle都没有激活播放退出动画
        {
            //播放动画，隐藏
            m_showing = false;
            DoTween.DOPlayBackwards();
            // Waits out the tween so the view stays visible during the slide-out.
            yield return new WaitForSeconds(DoTween.duration);
            currentTab.SetActive(false);
        }
        else
        {
            // For example, switching from Model to Audio: Model's off event finds Audio already on
            // and only hides Model's view, and Audio's on event, with m_showing true, only shows
            // Audio's view.
            currentTab.SetActive(forward);
        }
    }
}
