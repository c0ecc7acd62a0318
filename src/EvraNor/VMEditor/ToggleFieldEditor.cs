/*
 * Toggle editor for a bool field. It writes every toggle change to the field and reports the
 * change, with the field attribute, to an optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EvraNor.VMAction;

namespace EvraNor.VMEditor
{
    public class ToggleFieldEditor : FieldEditor
    {
        public Toggle toggle;

        public Action<VMAction.FieldAttribute, bool> onValueChanged;

        private void Awake()
        {
            toggle.onValueChanged.AddListener(OnValueChanged);
        }

        public void SetOnValueChanged(Action<FieldAttribute, bool> onValueChanged)
        {
            this.onValueChanged = onValueChanged;

            // Fires at once with the current state, so the new callback sees the initial value and
            // the field is written.
            this.OnValueChanged(toggle.isOn);
        }

        private void OnValueChanged(bool enable)
        {
            fieldInfo.SetValue(obj, enable);

            if (onValueChanged != null)
	        {
                onValueChanged(this.attr, enable);
	        }
        }

        public override void ValueChanged()
        {
            OnValueChanged(toggle.isOn);
        }

        protected override void ReadField()
        {
            toggle.isOn = (bool)fieldInfo.GetValue(obj);
        }
    }
}
