namespace ElraVex
{
    /// <summary>
    /// A dialog's cancel callback.
    /// </summary>
    public delegate void Callback();

    /// <summary>
    /// A dialog's confirm callback, e.g. the chosen full path and name.
    /// </summary>
    public delegate void Callback<T1, T2>(T1 arg1, T2 arg2);
}

namespace ElraVex.UI
{
    /// <summary>
    /// Raised when a RectTransform's size changes.
    /// </summary>
    public delegate void RectTransformChanged();
}
