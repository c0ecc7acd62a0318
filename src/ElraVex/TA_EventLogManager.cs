using System;
using UnityEngine;
using UnityEngine.UI;

namespace ElraVex
{
    /// <summary>
    /// 事件Log管理类
    /// </summary>
    [Serializable]
    public class TA_EventLogManager : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
