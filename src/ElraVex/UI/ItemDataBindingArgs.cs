using System;

namespace ElraVex.UI
{
    /// <summary>
    /// Base of the tree view's data-binding event arguments.
    /// </summary>
    public class ItemDataBindingArgs : EventArgs
    {
    }
}
