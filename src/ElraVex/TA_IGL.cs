namespace ElraVex
{
    /// <summary>
    /// Something TA_GLRenderer draws with GL after the camera renders (gizmos, grids), for the
    /// layers in cullingMask.
    /// </summary>
    public interface TA_IGL
    {
        void Draw(int cullingMask);
    }
}
