/*
 * Browses the model library for the current venue. LoadModelData keeps models that have a tag and
 * whose Venues contain the current venue name. It groups them by TagNameKey and copies the tag
 * keys into KeyArray. Start shows those keys, localized, in the combobox and wires the search
 * field. Selecting index i shows the group for KeyArray[i] without an add button. Searching
 * filters that group by display name.
 */
using System.Collections.Generic;
using System.Linq;
using ElraVex;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class TA_ModelResouceView : MonoBehaviour
{
    public InputField SerachInputField;
    public Combobox CategoryCombobox;
    public TA_ResourceTileView ModelResourceTileView;

    private string[] KeyArray;
    private Dictionary<string, List<TA_ExportToEditorResourceData>> modelTabsData = new Dictionary<string, List<TA_ExportToEditorResourceData>>();

    private List<TA_ExportToEditorResourceData> m_curShowData;

    // Use this for initialization
    void Start()
    {
        LoadModelData();
        if (CategoryCombobox != null)
        {
            CategoryCombobox.OnSelect.AddListener(OnItemSelected);
            // The names come from the same dictionary's Keys as KeyArray, with no change in
            // between, so combobox position i names the tag stored in KeyArray[i].
            CategoryCombobox.ListView.DataSource = KeyToNames(modelTabsData.Keys.ToObservableList());
            CategoryCombobox.ListView.SelectedIndex = 0;
        }

        if(SerachInputField != null)
        {
            SerachInputField.onValueChanged.AddListener(OnSearchFiledValueChanged);
            SerachInputField.onEndEdit.AddListener(OnSearchFieldEndEdit);
        }
    }

    private ObservableList<string> KeyToNames(ObservableList<string> keys)
    {
        var names = new ObservableList<string>(true);
        foreach(var key in keys)
        {
           names.Add(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(key));
        }
        return names;
    }

    private void OnSearchFiledValueChanged(string value)
    {
        if (m_curShowData != null)
        {
            // Case-sensitive substring match on ShowName; an empty value matches all items.
            // Filtering always starts from the full selected group.
            var matchedData = m_curShowData.Where(item => item.ShowName.Contains(value)).ToList();
            ModelResourceTileView.ResourceData = matchedData;
        }
    }

    private void OnSearchFieldEndEdit(string value)
    {
        if (m_curShowData != null)
        {
            var matchedData = m_curShowData.Where(item => item.ShowName.Contains(value)).ToList();
            ModelResourceTileView.ResourceData = matchedData;
        }
    }

    private void OnItemSelected(int index, string name)
    {
        // This view only browses the library, so adding is switched off for every category.
        ModelResourceTileView.CanAdd = false;
        // KeyArray is filled only when the resource array was non-null.
        var keyName = KeyArray[index];
        m_curShowData = modelTabsData[keyName];
        ModelResourceTileView.ResourceData = m_curShowData;
        // Puts the tile container back at its starting position for the newly chosen category.
        ModelResourceTileView.Container.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }


    void LoadModelData()
    {
       var resDataarry = TA_Singleton<TA_ResourceManager>.Instance.ResourceArray;
       if (resDataarry != null)
       {
            var modelResList = new List<TA_ExportToEditorResourceData>();
       
            foreach (var modelData in resDataarry.GetModelResArray())
            {
                 // A model is listed only if it has a tag and its Venues include the current
                 // venue; other models are skipped entirely.
                 if (modelData != null && !string.IsNullOrEmpty(modelData.TagNameKey) && modelData.Venues.Contains(TA_EditorApplication.CurrentVenueName))
                 {
                    modelResList.Add(modelData);
                        if (!modelTabsData.ContainsKey(modelData.TagNameKey))
                        {
                            modelTabsData.Add(modelData.TagNameKey, new List<TA_ExportToEditorResourceData>());
                        }

                        modelTabsData[modelData.TagNameKey].Add(modelData);
                 }
            }

            // Captures the keys as an array so OnItemSelected can turn a combobox index back into
            // a tag key.
            KeyArray = new string[modelTabsData.Keys.Count];
            modelTabsData.Keys.CopyTo(KeyArray, 0);
        }   
    }
}
