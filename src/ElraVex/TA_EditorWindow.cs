// Runtime-editor layer of the project: base of editor windows.
using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// A panel of the editor. It registers itself on Awake, so TA_EditorApplication.GetWindow
    /// finds it by WindowType, and unregisters on destroy.
    /// </summary>
    public class TA_EditorWindow : MonoBehaviour
    {
        public EditorWindowType WindowType = EditorWindowType.None;

        private void Awake()
        {
            TA_EditorApplication.RegisterWindow(this);
            AwakeOverride();
        }

        private void OnDestroy()
        {
            TA_EditorApplication.UnregisterWindow(this);
            OnDestroyOverride();
        }

        protected virtual void AwakeOverride()
        {
        }

        protected virtual void OnDestroyOverride()
        {
        }
    }
}
