/*
 * Holds a sequential float rectangle copied from a Unity Rect for native code, and a startup
 * routine that logs versions and sets the frame rate from a native config value.
 */
using System.Runtime.InteropServices;
using System;
using UnityEngine;

namespace solvodex
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct solvodexRect
    {
        public float x;
        public float y;
        public float w;
        public float h;

        public solvodexRect(Rect rect)
        {
            this.x = rect.x;
            this.y = rect.y;
            this.w = rect.width;
            this.h = rect.height;
        }
    };
	
	///<summary>
	///用于获取unity相关信息并初始化dpn相关组件
	///</summary>
	public class ConfigEngine
    {
        public static void Init()
        {
            Debug.Log("Unity Version: " + Application.unityVersion);
            Debug.Log("Unity Plugin Version: " + SolvodexManager.IxdavioUnityVersion);
            {
                string configkey = "refresh_rate";
                IntPtr key_intptr = Marshal.StringToHGlobalAnsi(configkey);
                // The value is cast to int before dividing, so integer division truncates: a
                // refresh rate of 75 with minimumVsync 2 gives 37 frames per second.
                Application.targetFrameRate = (int)Composer.DpnuGetFloatValue(key_intptr, 70f) / SolvodexManager.minimumVsync;
                Marshal.FreeHGlobal(key_intptr);
            }
        }
    }
}
