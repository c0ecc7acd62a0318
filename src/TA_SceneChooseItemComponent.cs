/*
 * List row for one scene background. SetData loads the thumbnail from the VenueIcon resources
 * folder and shows the name. A null item is ignored, so the previous data stays. SetSelectStatus
 * toggles the optional highlight image. A click initializes the scene for the stored background
 * id.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
public class TA_SceneChooseItemComponent : ListViewItem {

    public Image SceneBGImg;
    public Image SceneSelectBGImg;
    public Text SceneBGName;
    private TA_SceneChooseItem m_data;

    public TA_SceneChooseItem Data
    {
        get { return m_data; }
    }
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

    public void SetData(TA_SceneChooseItem item)
    {
        if(item != null)
        {
            m_data = item;
        
            // Resources.Load looks under a Resources folder; the thumbnail must exist at
            // VenueIcon/ with this exact name.
            SceneBGImg.sprite = Resources.Load<Sprite>("VenueIcon/" + item.SceneBgImgName);
            SceneBGName.text = item.SceneBgName; 
        }
    }

    public void SetSelectStatus(bool flag)
    {
        if(SceneSelectBGImg != null)
        {
            SceneSelectBGImg.gameObject.SetActive(flag);
        }
    }
    public void OnItemClicked()
    {
        if(m_data != null)
        {
            Debug.Log("OnItemClicked");
            //Init scene imediately
             TA_SceneManager.Instance.Init(m_data.BgItem.SceneBgId);
        }
    }
}
