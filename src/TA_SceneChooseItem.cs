using System;
using ElraVex;

/// <summary>
/// Serializable row data for the scene chooser: thumbnail name, display name and source background
/// item.
/// </summary>
[Serializable]
public class TA_SceneChooseItem
{
    public string SceneBgImgName;
    public string SceneBgName;
    public TA_VenueSceneBgItem BgItem;
}
