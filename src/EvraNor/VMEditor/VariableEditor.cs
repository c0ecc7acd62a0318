/*
 * Combobox editor for an int field that holds an index into the VM's shared variable list, an
 * OrderedDictionary keyed by name. Adding or removing names in the combobox updates VM.instance.
 * Every editor re-reads through Init when the VM raises onVariableUpdated. The attribute's
 * ReadOnly flag decides whether the combobox is editable.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using UnityEngine;

namespace EvraNor.VMEditor
{
    public class VariableEditor : FieldEditor
    {
        public global::UIWidgets.Combobox variableBox;
        public GameObject placeText;

        private VMAction.VariableAttribute variableAttribute;

        private void Awake()
        {
            variableBox.OnSelect.AddListener(OnSelect);
            variableBox.ListView.onAdd = OnAdd;
            variableBox.ListView.onRemoved = OnRemoved;
            VM.instance.onVariableUpdated += Init;
        }

        private void Start()
        {
            variableAttribute = param as VMAction.VariableAttribute;

            if (variableAttribute != null)
	        {
                // The placeholder is shown only when the list is editable.
                placeText.SetActive(!variableAttribute.ReadOnly);
	        }
        }

        protected void OnSelect(int index, string str)
        {
            fieldInfo.SetValue(obj, index);
        }

        private void OnRemoved(int index)
        {
            VM.instance.RemoveVariable(index);

            // Clears the input text when the removed entry was the last one. Example: with three
            // variables, removing index 2 leaves a count of 2.
            if (index == VM.instance.variableList.Count)
            {
                variableBox.input.text = string.Empty;
            }
        }

        private void OnAdd(string str)
        {
            // The list is rebuilt from the combobox names in order, each mapped to 0.0f.
            // OrderedDictionary.Add throws if a name appears twice.
            var variables = new OrderedDictionary();

            for (int i = 0; i < variableBox.ListView.Items.Count; ++i)
            {
                variables.Add(variableBox.ListView.Items[i], 0.0f);
            }

            VM.instance.variableList = variables;
        }

        private void OnDestroy()
        {
            variableBox.OnSelect.RemoveListener(OnSelect);
            variableBox.ListView.onRemoved = null;
            VM.instance.onVariableUpdated -= Init;
        }

        protected override void ReadField()
        {
            variableAttribute = param as VMAction.VariableAttribute;

            if (variableAttribute != null)
            {
                variableBox.Editable = !variableAttribute.ReadOnly;
                // The toggle button is shown only for read-only lists.
                variableBox.ToggleButton.gameObject.SetActive(variableAttribute.ReadOnly);
            }

            var variables = new List<string>();

            foreach (DictionaryEntry entry in VM.instance.variableList)
            {
                variables.Add(entry.Key.ToString());
            }

            variableBox.ListView.Items = variables;

            int index = (int)fieldInfo.GetValue(obj);
            int length = VM.instance.variableList.Count;

            // An index outside the current list is written back as -1.
            if (index < 0 || index >= length)
            {
                index = -1;
                fieldInfo.SetValue(obj, -1);
            }

            variableBox.ListView.Select(index);
        }

        public void LimitVariableFirstLetter(string value)
        {
            // Clears the input only when its whole text is one digit, which removes a digit typed
            // as the first character. Longer text passes unchecked.
            if ((value.Length == 1) && Regex.IsMatch(value, "^[0-9]+$"))
            {
                variableBox.GetComponent<InputField>().text = string.Empty;
            }
        }
    }
}
