/*
 * On Start, sets the screen resolution from the inspector size, truncated to whole pixels, and
 * from the full-screen flag.
 */
using UnityEngine;

public class ScreenSizeChanger : MonoBehaviour
{
    public Vector2 ScreenSize;
    public bool fullScreen;

    // Use this for initialization
    void Start()
    {
        Screen.SetResolution((int)ScreenSize.x, (int)ScreenSize.y, fullScreen);
        Debug.Log("setscrren size: " + ScreenSize);
    }
}
