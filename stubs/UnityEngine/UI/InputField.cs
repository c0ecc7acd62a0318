// Stand-in for UnityEngine.UI's InputField (engine not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Setting text (to a new value) runs it through onValidateInput, or else characterValidation,
    /// character by character, cuts it to characterLimit, updates the text component (stars for a
    /// password) and fires onValueChanged. The start program types with TypeText and ends the edit
    /// with EndEdit, which fires onEndEdit.
    /// </summary>
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            IntegerNumber = 2,
            DecimalNumber = 3,
            Alphanumeric = 4,
            Name = 5,
            EmailAddress = 6,
            Password = 7,
            Pin = 8,
            Custom = 9
        }

        public enum InputType
        {
            Standard = 0,
            AutoCorrect = 1,
            Password = 2
        }

        public enum CharacterValidation
        {
            None = 0,
            Integer = 1,
            Decimal = 2,
            Alphanumeric = 3,
            Name = 4,
            EmailAddress = 5
        }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private Text m_TextComponent;

        [SerializeField]
        private string m_Text = string.Empty;

        [SerializeField]
        private int m_CharacterLimit;

        [SerializeField]
        private ContentType m_ContentType = ContentType.Standard;

        [SerializeField]
        private InputType m_InputType = InputType.Standard;

        [SerializeField]
        private CharacterValidation m_CharacterValidation = CharacterValidation.None;

        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        private OnValidateInput m_OnValidateInput;

        public Text textComponent
        {
            get { return m_TextComponent; }
            set
            {
                m_TextComponent = value;
                UpdateLabel();
            }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public OnValidateInput onValidateInput
        {
            get { return m_OnValidateInput; }
            set { m_OnValidateInput = value; }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit)
                {
                    Apply(m_Text.Substring(0, m_CharacterLimit));
                }
            }
        }

        /// <summary>The password content type hides the text and takes any character, as Unity does.</summary>
        public ContentType contentType
        {
            get { return m_ContentType; }
            set
            {
                // Only Password changes other settings in this stub; Unity's content type also
                // sets the input type and character validation for the other types (Integer
                // validation for IntegerNumber, None for Standard, and so on), which this stub
                // leaves as they were.
                m_ContentType = value;
                if (value == ContentType.Password)
                {
                    m_InputType = InputType.Password;
                    m_CharacterValidation = CharacterValidation.None;
                }
                UpdateLabel();
            }
        }

        public InputType inputType
        {
            get { return m_InputType; }
            set
            {
                m_InputType = value;
                m_ContentType = ContentType.Custom;
                UpdateLabel();
            }
        }

        public CharacterValidation characterValidation
        {
            get { return m_CharacterValidation; }
            set
            {
                m_CharacterValidation = value;
                m_ContentType = ContentType.Custom;
            }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                value = (value ?? string.Empty).Replace("\0", string.Empty);
                if (m_Text == value)
                {
                    return;
                }
                string result = value;
                if (m_OnValidateInput != null || m_CharacterValidation != CharacterValidation.None)
                {
                    result = string.Empty;
                    foreach (char c in value)
                    {
                        result = Append(result, c);
                    }
                }
                else if (m_CharacterLimit > 0 && result.Length > m_CharacterLimit)
                {
                    result = result.Substring(0, m_CharacterLimit);
                }
                Apply(result);
            }
        }

        private void Apply(string value)
        {
            if (m_Text == value)
            {
                UpdateLabel();
                return;
            }
            m_Text = value;
            UpdateLabel();
            m_OnValueChanged.Invoke(m_Text);
        }

        // One typed character at the end of current: through the validator, within the limit.
        private string Append(string current, char c)
        {
            if (m_CharacterLimit > 0 && current.Length >= m_CharacterLimit)
            {
                return current;
            }
            char validated = m_OnValidateInput != null
                ? m_OnValidateInput(current, current.Length, c)
                : Validate(current, current.Length, c);
            return validated == 0 ? current : current + validated;
        }

        private char Validate(string current, int pos, char ch)
        {
            switch (m_CharacterValidation)
            {
                case CharacterValidation.Integer:
                    if (char.IsDigit(ch) && ch < 128)
                    {
                        return ch;
                    }
                    return ch == '-' && pos == 0 && current.IndexOf('-') < 0 ? ch : '\0';
                case CharacterValidation.EmailAddress:
                    if (ch < 128 && char.IsLetterOrDigit(ch))
                    {
                        return ch;
                    }
                    if (ch == '@')
                    {
                        return current.IndexOf('@') < 0 ? ch : '\0';
                    }
                    if (ch == '.')
                    {
                        return pos > 0 && current[pos - 1] != '.' ? ch : '\0';
                    }
                    return "!#$%&'*+-/=?^_`{|}~".IndexOf(ch) >= 0 ? ch : '\0';
                // Decimal, Alphanumeric and Name validation fall through to here and let every
                // character in, whereas Unity's validation drops characters those modes do not
                // allow, such as letters in a Decimal field.
                default:
                    return ch;
            }
        }

        private void UpdateLabel()
        {
            if (m_TextComponent == null)
            {
                return;
            }
            bool hidden = m_InputType == InputType.Password;
            m_TextComponent.text = hidden ? new string('*', m_Text.Length) : m_Text;
        }

        /// <summary>
        /// Typing from the start program: the field is selected (its old text selected as on focus,
        /// so the typing replaces it), then each character goes in as a keystroke (validator,
        /// limit) and each change fires onValueChanged. Does nothing and returns false when the
        /// field is inactive or not interactable.
        /// </summary>
        public bool TypeText(string typed)
        {
            if (!IsActive() || !IsInteractable())
            {
                return false;
            }
            Select();
            string current = string.Empty;
            bool any = false;
            foreach (char c in typed ?? string.Empty)
            {
                string next = Append(current, c);
                if (next != current)
                {
                    current = next;
                    any = true;
                    Apply(current);
                }
            }
            if (!any)
            {
                Apply(string.Empty);
            }
            return true;
        }

        /// <summary>The end of the edit (Enter or focus lost): fires onEndEdit with the text.</summary>
        public void EndEdit()
        {
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
