namespace ElraVex.Tools
{
    /// <summary>
    /// Named by the type aliases of the editor property and resource views; nothing in them
    /// uses it.
    /// </summary>
    internal class TA_User
    {
    }

    /// <summary>
    /// Named by the type aliases of the editor property and resource views; nothing in them
    /// uses it.
    /// </summary>
    internal class TA_Profile
    {
    }
}
