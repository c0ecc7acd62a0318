/*
 * Browses the user's imported resources by category. Start fills the combobox with two localized
 * entries, model then audio, and wires the search field. OnItemSelected maps the chosen index to
 * the matching manager's imported list. It stores that list as m_curShowData, pushes it to the
 * tile view and installs the matching import callback. The search handlers filter m_curShowData by
 * display name. An import resets the view to the full list.
 */
using System.Collections.Generic;
using System.Linq;
using ElraVex;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class TA_MineResouceView : MonoBehaviour
{
    public InputField SerachInputField;
    public Combobox CategoryCombobox;
    public TA_ResourceTileView MineResourceTileView;

    private string[] KeyArray;
    private Dictionary<string, List<TA_ExportToEditorResourceData>> modelTabsData = new Dictionary<string, List<TA_ExportToEditorResourceData>>();
    private Dictionary<string, List<TA_ExportToEditorResourceData>> audioTabsData = new Dictionary<string, List<TA_ExportToEditorResourceData>>();
    /// <summary>
    /// Position matters: index 0 is the model entry and index 1 the audio entry, matching the
    /// branches in OnItemSelected.
    /// </summary>
    private ObservableList<string> m_categoryKeyList = new ObservableList<string>(true);

    private List<TA_ExportToEditorResourceData> m_curShowData;

    void Start()
    {
        m_categoryKeyList.Add(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_MODEL"));
        m_categoryKeyList.Add(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_AUDIO"));
        
        if (CategoryCombobox != null)
        {
            CategoryCombobox.OnSelect.AddListener(OnItemSelected);
            // The OnSelect listener is attached before the data source and first selection are
            // set.
            CategoryCombobox.ListView.DataSource = m_categoryKeyList;
            CategoryCombobox.ListView.SelectedIndex = 0;
        }

        if (SerachInputField != null)
        {
            SerachInputField.onValueChanged.AddListener(OnSearchFiledValueChanged);
            SerachInputField.onEndEdit.AddListener(OnSearchFieldEndEdit);
        }
    }

    /// <summary>
    /// Localizes each key in order, so position i in the result matches key i.
    /// </summary>
    private ObservableList<string> KeyToNames(ObservableList<string> keys)
    {
        var names = new ObservableList<string>(true);
        foreach (var key in keys)
        {
             names.Add(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(key));
        }
        return names;
    }

    private void OnSearchFiledValueChanged(string value)
    {
        if(m_curShowData != null)
        {
            // string.Contains is ordinal and case-sensitive. An empty search matches every item,
            // which restores the full list. The filter always starts from m_curShowData, so each
            // keystroke refilters the whole category, not the previous result.
            var matchedData = m_curShowData.Where(item => item.ShowName.Contains(value)).ToList();
            MineResourceTileView.ResourceData = matchedData;
        }
    }

    private void OnSearchFieldEndEdit(string value)
    {
        if (m_curShowData != null)
        {
            var matchedData = m_curShowData.Where(item => item.ShowName.Contains(value)).ToList();
            MineResourceTileView.ResourceData = matchedData;
        }
    }

    private void OnItemSelected(int index, string name)
    {
        Debug.Log("index : " + index + ", name :  " + name);
        // 0 selects imported models and 1 selects imported audio. Any other index disables adding
        // and clears the view.
        if(index == 0)
        {
            MineResourceTileView.CanAdd = true;
            m_curShowData = TA_ModelResourceManager.Instance.importedModelList;
            MineResourceTileView.ResourceData = m_curShowData;
            MineResourceTileView.onAddClicked = OnAddModel;
        }
        else if(index == 1)
        {
            MineResourceTileView.CanAdd = true;
            MineResourceTileView.onAddClicked = OnAddAudio;
            m_curShowData = TA_AudioResourceManager.Instance.importedAudioData;
            MineResourceTileView.ResourceData = m_curShowData;
        }
        else
        {
            MineResourceTileView.CanAdd = false;
            MineResourceTileView.ResourceData = null;
        }

        // Resetting the container's local position returns the tile list to its starting scroll
        // position after a category switch.
        MineResourceTileView.Container.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    /// <summary>
    /// When the import finishes, the view and the search get the full imported list again, which
    /// replaces any search filter in effect.
    /// </summary>
    void OnAddModel(TA_ResourceTileView view)
    {
        TA_ModelResourceManager.Instance.Import(() => {
            view.ResourceData = m_curShowData = TA_ModelResourceManager.Instance.importedModelList;
        });
    }

    /// <summary>
    /// Audio counterpart of OnAddModel: after the import callback, both the view and the search
    /// base get the manager's full imported audio list.
    /// </summary>
    void OnAddAudio(TA_ResourceTileView view)
    {
        TA_AudioResourceManager.Instance.Import(() => {
            view.ResourceData = m_curShowData = TA_AudioResourceManager.Instance.importedAudioData;
        });
    }
}
