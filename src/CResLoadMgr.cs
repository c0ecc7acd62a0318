using System;
using UnityEngine;

/// <summary>
/// Synchronous resource loading for the racing scene (models and prefabs under Resources).
/// </summary>
public class CResLoadMgr
{
    static CResLoadMgr m_Instance;

    public static CResLoadMgr Inst
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CResLoadMgr();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Loads the asset at path (of type, when given), hands it to onLoaded and returns it; null
    /// when there is none. The caller instantiates it.
    /// </summary>
    public UnityEngine.Object SynLoad(string path, Type type = null, Action<UnityEngine.Object> onLoaded = null)
    {
        UnityEngine.Object asset = type == null ? Resources.Load(path) : Resources.Load(path, type);
        if (asset == null)
        {
            Debug.LogError("CResLoadMgr: no resource at " + path);
        }
        if (onLoaded != null)
        {
            onLoaded(asset);
        }
        return asset;
    }
}
