/*
 * Edits the current venue's camera movability, camera speed and fog density, and switches its
 * scene background. Control changes are written straight into the scene manager's VenueConfigData
 * object, and speed and fog are also applied to the live camera and render settings. Picking a
 * background row starts a reload through TA_SceneManager.Init. Further picks are blocked until the
 * static SceneLoaded event reports success, and then the controls are refilled from the config.
 * Start must fill the controls and the row list before it can mark the saved background as
 * selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;
using ElraVex;

public class TA_VenuePropertyDialog : MonoBehaviour {

    public UnityEngine.UI.Toggle CanMoveToggle;
    public UnityEngine.UI.Button OKBtn;
    public Spinner SpeedSpinner;
    public Button MoreSceneBtn;
    public Text SceneBgNameText;
    public Slider FogSlider;
    private TA_VenueStaticConfig m_curVenueStaticData = null;
    public TA_SceneChooseListView SceneBgListView;
    private TA_SceneChooseItem m_selectedData = null;
    private TA_SceneChooseItemComponent m_selectedItem = null;
    /// <summary>
    /// True from a background pick until a successful SceneLoaded; while it is set, OnItemSelected
    /// ignores clicks.
    /// </summary>
    private bool m_isChangingBg = false;
    /// <summary>
    /// Holds the scene manager's own config object, so the handlers edit it in place.
    /// </summary>
    TA_VenueConfigData m_config;
    // Use this for initialization
    void Start () {
        setDefaultValue();
        SetVenueStaticData(TA_VenueConfig.Instance.GetVenueStaticData(TA_SceneManager.Instance.CurrentVenue));
        // Needs m_config from setDefaultValue and the rows made just above. SceneBgId must parse as
        // an integer that indexes the child item components, inactive ones included; otherwise this throws.
        m_selectedItem = gameObject.GetComponentsInChildren<TA_SceneChooseItemComponent>(true)[int.Parse(m_config.BgItem.SceneBgId)];
        m_selectedItem.SetSelectStatus(true);
        m_isChangingBg = false;
    }

    void setDefaultValue()
    {
        // Re-read on each call, so after a background change the controls follow the config the
        // scene manager now holds.
        m_config = TA_SceneManager.Instance.VenueConfigData;
        if (m_config != null)
        {
            if (CanMoveToggle != null)
            {
                // Unity's Toggle and Slider raise onValueChanged when set to a different value, so
                // while the listeners are attached this also writes the value back into m_config
                // and, for fog, into RenderSettings.
                CanMoveToggle.isOn = m_config.CameraMovable;
            }
            if (SpeedSpinner != null)
            {
                // The cast drops the fraction, so a stored speed of 2.7 shows as 2.
                SpeedSpinner.Value = (int)m_config.CameraMoveSpeed;
            }

            if (SceneBgNameText != null)
            {
                if(m_config.BgItem != null)
                    SceneBgNameText.text = TA_LocalizationManager.Instance.GetString(m_config.BgItem.SceneBgNameKey);
            }
            if (FogSlider != null)
            {
                //cur scene bg fog value
                FogSlider.value = m_config.FogDensity;
            }

        }
        else {

            // With no config the controls keep their previous values.
            Debug.LogError("Venue config is null.");
        }

    }

    private void OnEnable()
    {
        if (CanMoveToggle != null)
        {
            CanMoveToggle.onValueChanged.AddListener(OnMovableToggleValueChanged);
        }
        if (OKBtn != null)
        {
            OKBtn.onClick.AddListener(OnOKClicked);
        }
        if (SpeedSpinner != null)
        {
            SpeedSpinner.onValueChangeInt.AddListener(OnSpeedChanged);
        }

        if (FogSlider != null)
        {
            FogSlider.onValueChanged.AddListener(OnFogValueChanged);
        }

        if (MoreSceneBtn != null)
        {
        }

        // The event is static, so it is removed in OnDisable and a hidden or destroyed dialog gets
        // no callbacks.
        TA_SceneManager.SceneLoaded += SceneLoadedComplete;
        // A background load that ended while the dialog was hidden was not heard; it ends here.
        if (m_isChangingBg && !TA_SceneManager.Instance.LoadingView.activeSelf)
            SceneLoadedComplete(true);
    }

    private void OnDisable()
    {
        if (CanMoveToggle != null)
        {
            CanMoveToggle.onValueChanged.RemoveListener(OnMovableToggleValueChanged);
        }
        if (OKBtn != null)
        {
            OKBtn.onClick.RemoveListener(OnOKClicked);
        }
        if (SpeedSpinner != null)
        {
            SpeedSpinner.onValueChangeInt.RemoveListener(OnSpeedChanged);
        }
        if (FogSlider != null)
        {
            FogSlider.onValueChanged.RemoveListener(OnFogValueChanged);
        }

        if (MoreSceneBtn != null)
        {
        }
        TA_SceneManager.SceneLoaded -= SceneLoadedComplete;
    }

    private void SceneLoadedComplete(bool loaded)
    {
        // A failed load leaves m_isChangingBg set, so background picks stay blocked.
        if (loaded)
        {
            m_isChangingBg = false;
            Debug.Log("changing bg, finish, m_isChangingBg : " + m_isChangingBg);
            // The controls show and edit the newly loaded background's config.
            setDefaultValue();
        }
    }
  
    public void OnMovableToggleValueChanged(bool movable)
    {
        m_config.CameraMovable = movable;
    }

    public void OnSpeedChanged(int value)
    {
        m_config.CameraMoveSpeed = value;
        // The camera receives the value as stored in the config, not the raw spinner argument.
        TA_SceneCamera.Instance.MoveSpeed = m_config.CameraMoveSpeed;

    }



    public void OnFogValueChanged(float value)
    {
        m_config.FogDensity = value;
        RenderSettings.fogDensity = m_config.FogDensity;
    }

    public void OnOKClicked()
    {
        Show(false);
    }

    public void Show(bool show)
    {
        // Toggling the active state runs OnEnable or OnDisable, which attach or detach all control
        // listeners.
        this.gameObject.SetActive(show);
    }

    public void SetVenueStaticData(TA_VenueStaticConfig sData)
    {
        this.m_curVenueStaticData = sData;
        List<TA_SceneChooseItem> dataSource = new List<TA_SceneChooseItem>();
        // Null entries are skipped; every other background becomes one row with its thumbnail name
        // and localized display name.
        foreach (var item in this.m_curVenueStaticData.VenueSceneBgItemList)
        {
            if (item != null)
            {
                TA_SceneChooseItem ListItem = new TA_SceneChooseItem();
                ListItem.BgItem = item;
                ListItem.SceneBgImgName = item.sceneBgThumbImgName;
                ListItem.SceneBgName = TA_LocalizationManager.Instance.GetString(item.SceneBgNameKey);
                dataSource.Add(ListItem);
            }

        }
        // Without a list view the rows are built but not shown.
        if (SceneBgListView != null)
        {
        SceneBgListView.SetDataSource(dataSource);
        }

    }

    /// <summary>
    /// 被选中事件的时候，注册的具体处理函数
    /// </summary>
    /// <param name="itemComp"></param>
    public void OnItemSelected(TA_SceneChooseItemComponent itemComp)
    {
        //is changeing bg cannot click another bg
        if (m_isChangingBg)
        {
            Debug.Log("is changing bg, m_isChangingBg : " + m_isChangingBg);
            return;
        }
        //same component res
        if (m_selectedItem == itemComp)
        {
            Debug.Log("same componet");
            return;
        }

        Debug.Log("itemComp is "+ itemComp +"  "+itemComp.Data.SceneBgImgName +" , m_isChangingBg: "+m_isChangingBg);
        m_selectedData = itemComp.Data;
        // The highlight moves to the new row before its data is checked, so a row without data is
        // still marked selected.
        if (m_selectedItem != null)
        {
            m_selectedItem.SetSelectStatus(false);
        }
        m_selectedItem = itemComp;
        m_selectedItem.SetSelectStatus(true);
        if (m_selectedData != null)
        {
            m_isChangingBg = true;

            Debug.Log("OnItemClicked");
          
            // The controls are refilled right away from the config held after Init, and again when
            // the load finishes.
            TA_SceneManager.Instance.Init(m_selectedData.BgItem.SceneBgId);
            setDefaultValue();
        }
    }
}
