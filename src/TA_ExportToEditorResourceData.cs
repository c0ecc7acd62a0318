using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ElraVex;


/// <summary>
/// 此类为导出到编辑器配置表的配置项相关信息,包括类型,名字,场景等信息
/// </summary>
[Serializable]
public class TA_ExportToEditorResourceData
{
    public string Type;//类型
    public string Name;//模型名
    public string ShowNameKey;//模型显示名Key
    public string VenueName;//展区名（可有多个 ,隔开）;
    public string Anims;
    public string AnimShowNameKeys;
    public string TagNameKey;
    public string ThumbnailImgPath;//预览图名字（如果为空则显示3d缩略图)
    public string assetType = "Streaming";

    /// <summary>
    /// Splits on commas without trimming, so "A, B" gives " B". Throws if VenueName is null.
    /// </summary>
    public List<string> Venues
    {
        get
        {
            return VenueName.Split(',').ToList();
        }
    }

    public string ShowName
    {
        get
        {
            // An empty ShowNameKey (an imported item) falls back to the raw Name, as the list items show it.
            return string.IsNullOrEmpty(ShowNameKey) ? Name : TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString(ShowNameKey);
        }
    }

    public bool IsModel()
    {
        return string.Equals(Type, "Model"); 
    }

    public bool IsAudio()
    {
        return string.Equals(Type, "Audio"); 
    }
}
