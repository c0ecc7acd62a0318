/*
 * Connects a Unity Toggle to the bool property editor base. Each toggle change is passed to
 * SetValue and committed at once with EndEdit, and SetInputField writes a value back into the
 * toggle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElraVex
{
	public class TA_BoolEditor : TA_PropertyEditor<bool> {

        [SerializeField]
        Toggle m_input;

        protected override void AwakeOverride()
        {
            base.AwakeOverride();
            m_input.onValueChanged.AddListener(OnValueChanged);
        }

        protected override void OnDestroyOverride()
        {
            base.OnDestroyOverride();
            // The toggle can already be destroyed during teardown, so its listener is removed only
            // if the toggle still exists.
            if(m_input != null)
            {
                m_input.onValueChanged.RemoveListener(OnValueChanged);
            }
        }

        protected override void SetInputField(bool value)
        {
            m_input.isOn = value;
        }

        private void OnValueChanged(bool value)
        {
            SetValue(value);
            EndEdit(true);
        }
    }
}
