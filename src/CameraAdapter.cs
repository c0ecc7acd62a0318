/*
 * Resizes the orthographic camera on Awake so that its visible width stays at 19.2 world units for
 * any aspect ratio.
 */
using UnityEngine;

public class CameraAdapter : MonoBehaviour {

    private float designWidth = 19.2f;

    void Awake() 
    {
        adjustCamera();
    }

    public void adjustCamera()
    {
        float size = GetComponent<Camera>().orthographicSize;
        float aspectRatio = getAspectRatio();
        float width = size * 2 * aspectRatio;
        if (width != designWidth)
        {
            // At 16:9, size is 19.2 / (2 × 1.778), which is about 5.4.
            size = designWidth / (2.0f * aspectRatio);
            GetComponent<Camera>().orthographicSize = size;
        }
    }

    public float getAspectRatio()
    {
        return Screen.width * 1.0f / Screen.height;
    }
}
