/*
 * Text input editor for string, float and integer fields, with an optional link to a variable
 * action. ReadField shows the value and picks a validator and a width by field type. Each
 * keystroke goes through SetFieldValue, which stores the value only if it parses and already meets
 * the Limit and NoZero rules. At end of edit, a rejected value is replaced by lastString.
 * setVariable hides the input and feeds the variable's value through the same path whenever it
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using ElraVex;
using UnityEngine.EventSystems;
using System.Runtime.Serialization.Formatters.Binary;

namespace EvraNor.VMEditor
{
    public class InputFieldEditor : FieldEditor
    {
        public InputField field;
        public VMAction.VariableActionBase variableAction;

        [NonSerialized]
        public string lastString = string.Empty;

        public float intWidth = 50;
        public float floatWidth = 50;
        public float stringWidth = 100;

        private void Awake()
        {
            field.textComponent.resizeTextForBestFit = true;

            field.onEndEdit.AddListener(OnEndEdit);
            field.onValueChanged.AddListener(OnValueChanged);
            field.textComponent.horizontalOverflow = HorizontalWrapMode.Wrap;
        }

        private void OnDestroy()
        {
            if (variableAction != null)
            {
                variableAction.onVariableChanged -= OnVariableChanged;
            }
        }

        public void setVariable(ActionEditor varEditor)
        {
            variableAction = varEditor.action as VMAction.VariableActionBase;

            // The variable's editor takes the input's place among its siblings.
            varEditor.transform.parent = field.transform.parent;
            varEditor.transform.SetSiblingIndex(field.transform.GetSiblingIndex());

            // Writes the current variable value to the field before subscribing to later changes.
            SetFieldValue(variableAction.GetVariableValue());
            variableAction.onVariableChanged += OnVariableChanged;

            field.gameObject.SetActive(false);
        }

        public void OnVariableChanged()
        {
            // Routed through OnEndEdit so variable values get the same checks and revert as typed
            // ones.
            this.OnEndEdit(variableAction.GetVariableValue());
        }

        public void resetVariable()
        {
            variableAction.onVariableChanged -= OnVariableChanged;
            variableAction = null;

            this.ReadField();
            field.gameObject.SetActive(true);
        }

        private bool SetFieldValue(string str)
        {
            switch (fieldInfo.FieldType.ToString())
            {
                case "System.String":
                    // Chess columns are normalized by ChessHorLetter and are never rejected.
                    if (limitAttr != null && limitAttr.type == "Chess")
                    {
                        fieldInfo.SetValue(obj, ChessHorLetter(str));
                    }
                    else
                    {
                        // Other strings longer than the Limit max are refused.
                        if (limitAttr != null && str.Length > limitAttr.max)
                        {
                            return false;
                        }

                        fieldInfo.SetValue(obj, str);
                    }
                    break;
                case "System.Single":
                    float value = 0;

                    if (float.TryParse(str, out value))
                    {
                        var originValue = value;

                        if (limitAttr != null && value < limitAttr.min)
                        {
                            value = limitAttr.min;
                        }

                        // A negative max means there is no upper bound.
                        if (limitAttr != null && limitAttr.max >= 0 && value > limitAttr.max)
                        {
                            value = limitAttr.max;
                        }

                        if (noZeroAttr != null && Mathf.Approximately(value, 0))
                        {
                            // NoZero replaces 0 with 1, or with the Limit min if that is larger.
                            value = limitAttr == null ? 1 : Mathf.Max(1, limitAttr.min);
                        }

                        // A clamped value is not stored; lastString gets the clamped text instead.
                        // Example: with Limit(1, 8), typing 12 leaves lastString "8", which
                        // OnEndEdit writes back into the input.
                        if (originValue != value)
                        {
                            lastString = value.ToString();
                            return false;
                        }

                        fieldInfo.SetValue(obj, value);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                // Every other field type is parsed as an int.
                default:
                    int intValue = 0;

                    if (int.TryParse(str, out intValue))
                    {
                        var originValue = intValue;

                        if (limitAttr != null && intValue < limitAttr.min)
                        {
                            intValue = (int)limitAttr.min;
                        }

                        if (limitAttr != null && limitAttr.max >= 0 && intValue > limitAttr.max)
                        {
                            intValue = (int)limitAttr.max;
                        }

                        if (noZeroAttr != null && intValue == 0)
                        {
                            intValue = limitAttr == null ? 1 : Mathf.Max(1, (int)limitAttr.min);
                        }

                        if (originValue != intValue)
                        {
                            lastString = intValue.ToString();
                            return false;
                        }

                        fieldInfo.SetValue(obj, intValue);
                    }
                    else
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }

        protected override void ReadField()
        {
            // The field value must be non-null here, since ToString is called on it.
            field.text = fieldInfo.GetValue(obj).ToString();

            var sizeDelta = field.GetComponent<RectTransform>().sizeDelta;

            switch (fieldInfo.FieldType.ToString())
            {
                case "System.String":
                    AddValidator<StringFieldValidator>(field);

                    if (limitAttr != null)
                    {
                        // For strings, the Limit max doubles as the input's character limit.
                        field.characterLimit = (int)limitAttr.max;
                    }

                    sizeDelta.x = stringWidth;
                    break;
                case "System.Single":
                    AddValidator<FloatFieldValidator>(field);

                    sizeDelta.x = floatWidth;
                    break;
                default:
                    AddValidator<IntFieldValidator>(field);

                    sizeDelta.x = intWidth;
                    break;
            }

            field.GetComponent<RectTransform>().sizeDelta = sizeDelta;
        }

        private void OnValueChanged(string str)
        {
            if (SetFieldValue(str))
            {
                // The normalized letter is written back, so typing 2 shows Letter[1].
                if (limitAttr != null && limitAttr.type == "Chess")
                {
                    lastString = ChessHorLetter(str);
                    field.text = lastString;
                }
                else
                {
                    lastString = str;
                }

            }
        }

        private void OnEndEdit(string str)
        {
            if (!SetFieldValue(str))
            {
                // Shows the last good or clamped text instead of the rejected input.
                field.text = lastString;
            }

            var ownerVariable = obj as VMAction.VariableActionBase;

            if (ownerVariable != null)
	        {
		        // Lets a variable action that owns this field react after every finished edit.
		        ownerVariable.onChangeValue();
	        }
        }

        private string ChessHorLetter(string str) 
        {
            // Example: "b" becomes "B" if Letter holds it, "3" becomes Letter[2] when 3 is within
            // ChessLength, and anything not in Letter becomes "A".
            string chequerHor = str.ToUpper();
            // Numeric input is read as a 1-based column number. A non-number fails int.Parse and
            // keeps its uppercased text.
            try
            {
                int num = int.Parse(chequerHor);

                if (num >= 1 && num <= TA_ChessSceneManager.Instance.ChessLength)
                {
                    chequerHor = TA_ChessSceneManager.Instance.Letter[num - 1];
                }
            }
            catch
            {
                
            }
            if (!TA_ChessSceneManager.Instance.Letter.Contains(chequerHor))
            {
                chequerHor = "A";
            }
            return chequerHor;
        }
    }
}
