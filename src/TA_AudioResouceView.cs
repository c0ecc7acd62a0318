/*
 * Lists the current venue's audio resources by category in a combobox, with a text filter.
 * LoadAudioData groups matching resources by tag and records the key order in KeyArray. Start
 * fills the combobox with localized names in that same order, so combobox index i selects
 * KeyArray[i]. Selecting a category sets m_curShowData and resets the scroll. Typing filters that
 * category by ShowName.
 */
using UnityEngine;
using UIWidgets;
using UnityEngine.UI;
using System.Linq;
using ElraVex;
using System.Collections.Generic;

public class TA_AudioResouceView : MonoBehaviour
{
    public InputField SerachInputField;
    public Combobox CategoryCombobox;
    public TA_ResourceTileView AudioResourceTileView;

    private Dictionary<string, List<TA_ExportToEditorResourceData>> audioTabsData = new Dictionary<string, List<TA_ExportToEditorResourceData>>();
    private string[] KeyArray;
    private List<TA_ExportToEditorResourceData> m_curShowData;
    // Use this for initialization
    void Start()
    {
        LoadAudioData();
        if (CategoryCombobox != null)
        {
            CategoryCombobox.OnSelect.AddListener(OnItemSelected);
            // Names come from the same key order as KeyArray, which keeps OnItemSelected's index
            // lookup aligned.
            CategoryCombobox.ListView.DataSource = KeyToNames(audioTabsData.Keys.ToObservableList());
            if (CategoryCombobox.ListView.DataSource.Count > 0)
                CategoryCombobox.ListView.SelectedIndex = 0;
        }

        if (SerachInputField != null)
        {
            SerachInputField.onValueChanged.AddListener(OnSearchFiledValueChanged);
            SerachInputField.onEndEdit.AddListener(OnSearchFieldEndEdit);
        }
    }

    private ObservableList<string> KeyToNames(ObservableList<string> keys)
    {
        ObservableList<string> retlist = new ObservableList<string>();
        foreach (var item in keys)
        {
            retlist.Add(TA_LocalizationManager.Instance.GetString(item));
        }
        return retlist;
    }

    private void OnSearchFiledValueChanged(string value)
    {
        if (m_curShowData != null)
        {
            // Substring match is case-sensitive; an empty value matches every item, and nothing
            // filters until a category is chosen.
            var data = m_curShowData.Where(item => item.ShowName.Contains(value)).ToList();
            AudioResourceTileView.ResourceData = data;
        }
    }

    /// <summary>
    /// Runs the same filter when editing ends.
    /// </summary>
    private void OnSearchFieldEndEdit(string value)
    {
        if (m_curShowData != null)
        {
            var data = m_curShowData.Where(item => item.ShowName.Contains(value)).ToList();
            AudioResourceTileView.ResourceData = data;
        }
    }


    private void OnItemSelected(int index, string name)
    {
        Debug.Log("index : " + index + ", name :  " + name);
        AudioResourceTileView.CanAdd = false;
        // KeyArray is null when the resource array was missing, since LoadAudioData then never
        // builds it.
        var key = KeyArray[index];
        m_curShowData = audioTabsData[key];
        AudioResourceTileView.ResourceData = m_curShowData;
        // Moves the tile container back to the top so a new category does not open mid-scroll.
        AudioResourceTileView.Container.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    private void LoadAudioData()
    {
        TA_ResouceDataArray dataarray = TA_Singleton<TA_ResourceManager>.Instance.ResourceArray;
        if (dataarray != null)
        {
            List<TA_ExportToEditorResourceData> audiodatas = new List<TA_ExportToEditorResourceData>();
            List<TA_ExportToEditorResourceData> allresdatas = new List<TA_ExportToEditorResourceData>(dataarray.GetAudioResArray());
            foreach (TA_ExportToEditorResourceData item in allresdatas)
            {
                // Only items with a tag that list the current venue are kept.
                if (item != null && !string.IsNullOrEmpty(item.TagNameKey) && item.Venues.Contains(TA_EditorApplication.CurrentVenueName))
                {
                    audiodatas.Add(item);
                    if (!audioTabsData.ContainsKey(item.TagNameKey))
                    {
                        audioTabsData.Add(item.TagNameKey, new List<TA_ExportToEditorResourceData>());
                    }
                    audioTabsData[item.TagNameKey].Add(item);
                }
            }
            // Key order is fixed here, after grouping, for index lookup.
            KeyArray = new string[audioTabsData.Keys.Count];
            audioTabsData.Keys.CopyTo(KeyArray, 0);
        }
    }
}
