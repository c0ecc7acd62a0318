/*
 * Exposes Unity's per-device identifier string from SystemInfo.deviceUniqueIdentifier through a
 * single static call.
 */
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// 设备相关工具
    /// </summary>
    public static class TA_DeviceUtility
    {
        public static string GetDeviceUid()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }
}
