// Runtime-editor layer of the project: keyboard shortcuts.
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// Keyboard queries used by the editor shortcuts.
    /// </summary>
    public static class TA_InputController
    {
        public static bool GetKey(KeyCode key)
        {
            return Input.GetKey(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Input.GetKeyDown(key);
        }

        /// <summary>
        /// True in the frame the key goes down while either Ctrl key is held.
        /// </summary>
        public static bool GetCtrlKey(KeyCode key)
        {
            return (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) && Input.GetKeyDown(key);
        }
    }
}
