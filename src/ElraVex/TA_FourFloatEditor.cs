/*
 * Edits a four-float value through four input fields, with subclasses mapping the components. Each
 * field's end of edit parses its text with the invariant culture, and the matching SetX..SetW
 * builds a new value from the current one. A number is stored with SetValue and committed with
 * EndEdit(true). Other text calls EndEdit(false), which restores the value from the edit's start
 * and rewrites all four fields through SetInputField.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace ElraVex
{
    /// <summary>
    /// Edits a value made of four floats (x, y, z, w) with four input fields; subclasses map the
    /// components. Ending the edit of a field with a number writes that component.
    /// </summary>
    public abstract class TA_FourFloatEditor<T> : TA_PropertyEditor<T>
    {
        [SerializeField]
        InputField m_xInput;
        [SerializeField]
        InputField m_yInput;
        [SerializeField]
        InputField m_zInput;
        [SerializeField]
        InputField m_wInput;

        protected override void AwakeOverride()
        {
            base.AwakeOverride();
            // A field left unassigned in the inspector makes these calls throw during Awake.
            m_xInput.onEndEdit.AddListener(OnXEndEdit);
            m_yInput.onEndEdit.AddListener(OnYEndEdit);
            m_zInput.onEndEdit.AddListener(OnZEndEdit);
            m_wInput.onEndEdit.AddListener(OnWEndEdit);
        }

        protected override void OnDestroyOverride()
        {
            base.OnDestroyOverride();
            // The null checks let teardown go on when a field is already destroyed or was never
            // assigned.
            if (m_xInput != null) m_xInput.onEndEdit.RemoveListener(OnXEndEdit);
            if (m_yInput != null) m_yInput.onEndEdit.RemoveListener(OnYEndEdit);
            if (m_zInput != null) m_zInput.onEndEdit.RemoveListener(OnZEndEdit);
            if (m_wInput != null) m_wInput.onEndEdit.RemoveListener(OnWEndEdit);
        }

        protected override void SetInputField(T value)
        {
            // Invariant culture matches the parse in EndComponentEdit, so 1.5 shows as "1.5" and
            // not "1,5", and reads back unchanged.
            m_xInput.text = GetX(value).ToString(CultureInfo.InvariantCulture);
            m_yInput.text = GetY(value).ToString(CultureInfo.InvariantCulture);
            m_zInput.text = GetZ(value).ToString(CultureInfo.InvariantCulture);
            m_wInput.text = GetW(value).ToString(CultureInfo.InvariantCulture);
        }

        void OnXEndEdit(string text) { EndComponentEdit(text, (v, f) => SetX(v, f)); }
        void OnYEndEdit(string text) { EndComponentEdit(text, (v, f) => SetY(v, f)); }
        void OnZEndEdit(string text) { EndComponentEdit(text, (v, f) => SetZ(v, f)); }
        void OnWEndEdit(string text) { EndComponentEdit(text, (v, f) => SetW(v, f)); }

        /// <summary>
        /// Text that is not a number ends the edit without a change and shows the old value again.
        /// </summary>
        void EndComponentEdit(string text, System.Func<T, float, T> set)
        {
            float f;
            // Example: "2.5" typed in the y field gives SetY(Value, 2.5f), while "abc" or an empty
            // field fails to parse.
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            {
                SetValue(set(Value, f));
                EndEdit(true);
            }
            else
            {
                EndEdit(false);
            }
        }

        protected abstract float GetX(T v);
        protected abstract float GetY(T v);
        protected abstract float GetZ(T v);
        protected abstract float GetW(T v);
        /// <summary>
        /// The setters return the changed value instead of changing it in place, so T can be a
        /// struct.
        /// </summary>
        protected abstract T SetX(T v, float x);
        protected abstract T SetY(T v, float y);
        protected abstract T SetZ(T v, float z);
        protected abstract T SetW(T v, float w);
    }
}
