// Stand-in for the asset-store ObjectToTexture helper (no renderer here).
using UnityEngine;

public class ObjectToTexture : MonoBehaviour
{
    /// <summary>A blank 128x128 texture: nothing is rendered here.</summary>
    public Texture2D TakeObjectSnapshot(GameObject obj)
    {
        return new Texture2D(128, 128);
    }
}
