/*
 * Wraps the array of exportable resource entries and either looks them up by name or filters them
 * by type, skipping null slots each time. Type matching is exact and case-sensitive, so the
 * filters return only entries typed "Audio" or "Model", in array order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class TA_ResouceDataArray
{
    public TA_ExportToEditorResourceData[] resArray;
    private const string AUDIO_TYPE_NAME = "Audio";
    private const string MODEL_TYPE_NAME = "Model";

    /// <summary>
    /// Returns null when no entry matches. On duplicate names the first entry wins; null slots are skipped.
    /// </summary>
    public TA_ExportToEditorResourceData GetResourceData(string name)
    {
        return resArray.FirstOrDefault(d => d != null && d.Name == name);
    }

    /// <summary>
    /// 获取所有声音资源
    /// </summary>
    /// <returns></returns>
    public TA_ExportToEditorResourceData[] GetAudioResArray()
    {
        // A new array is built on each call; it is empty rather than null when nothing matches.
        List<TA_ExportToEditorResourceData> retList = new List<TA_ExportToEditorResourceData>();
        for (int i = 0; i < resArray.Length; i++)
        {
            TA_ExportToEditorResourceData data = resArray[i];
            if (data == null)
            {
                continue;
            }

            if (string.Equals(data.Type, AUDIO_TYPE_NAME))
            {
                retList.Add(data);
            }
        }
        return retList.ToArray();
    }

    /// <summary>
    /// 获取所有支持动画播放的模型
    /// </summary>
    /// <returns></returns>
    public TA_ExportToEditorResourceData[] GetModelResArray()
    {
        // Same filter as GetAudioResArray, using the model type name; the result follows
        // resArray's order.
        List<TA_ExportToEditorResourceData> retList = new List<TA_ExportToEditorResourceData>();
        for (int i = 0; i < resArray.Length; i++)
        {
            TA_ExportToEditorResourceData data = resArray[i];
            if (data == null)
            {
                continue;
            }

            if (string.Equals(data.Type, MODEL_TYPE_NAME))
            {
                retList.Add(data);
            }
        }
        return retList.ToArray();
    }
}
