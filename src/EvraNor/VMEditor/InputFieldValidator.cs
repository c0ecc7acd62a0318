/*
 * Base keystroke filter that sits next to an InputField. Start hooks onValidateInput and OnDestroy
 * unhooks it. This base lets every character through, and subclasses override OnValidateInput.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvraNor.VMEditor
{
    /// <summary>
    /// One validator per object; FieldEditor.AddValidator relies on this when it swaps types.
    /// </summary>
    [DisallowMultipleComponent]
    public class InputFieldValidator : MonoBehaviour
    {
        private InputField m_inputField;

        private void Start()
        {
            m_inputField = this.GetComponent<InputField>();
            m_inputField.onValidateInput += OnValidateInput;
        }

        private void OnDestroy()
        {
            if (m_inputField != null)
            {
                m_inputField.onValidateInput -= OnValidateInput;
            }
        }

        protected virtual char OnValidateInput(string text, int charIndex, char addedChar)
        {
            return addedChar;
        }
    }
}
