using UnityEngine;

namespace ElraVex
{
    /// <summary>
    /// Edits one value through a UI input. SetValue changes the value; EndEdit(false) puts back the
    /// value the edit began with, EndEdit(true) keeps the new one.
    /// </summary>
    public abstract class TA_PropertyEditor<T> : MonoBehaviour
    {
        T m_valueAtEditStart;

        protected T Value { get; private set; }

        void Awake()
        {
            AwakeOverride();
        }

        void OnDestroy()
        {
            OnDestroyOverride();
        }

        protected virtual void AwakeOverride()
        {
        }

        protected virtual void OnDestroyOverride()
        {
        }

        /// <summary>
        /// Shows value in the editor's input.
        /// </summary>
        protected abstract void SetInputField(T value);

        protected void SetValue(T value)
        {
            Value = value;
        }

        protected void EndEdit(bool commit)
        {
            if (!commit)
            {
                Value = m_valueAtEditStart;
                SetInputField(Value);
            }
            m_valueAtEditStart = Value;
        }
    }
}
