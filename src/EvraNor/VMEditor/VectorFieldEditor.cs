/*
 * Editor for a Vector3 field, with one float input per component at indices 0 to 2 for x, y and z.
 * Each input's value-changed and end-edit events go through SetVector. SetVector caches the parsed
 * component in lastValue and writes the whole vector, rebuilt from that cache.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Runtime.Serialization.Formatters.Binary;

namespace EvraNor.VMEditor
{
    public class VectorFieldEditor : FieldEditor
    {
        public InputField[] vec = new InputField[3];
        /// <summary>
        /// Last parsed value of each component; the other two components of every write come from
        /// here.
        /// </summary>
        float[] lastValue = new float[3];

        private void Awake()
        {
            vec[0].onValueChanged.AddListener(OnValueChangedX);
            vec[1].onValueChanged.AddListener(OnValueChangedY);
            vec[2].onValueChanged.AddListener(OnValueChangedZ);
            vec[0].onEndEdit.AddListener(OnEndEditX);
            vec[1].onEndEdit.AddListener(OnEndEditY);
            vec[2].onEndEdit.AddListener(OnEndEditZ);
            AddValidator<FloatFieldValidator>(vec[0]);
            AddValidator<FloatFieldValidator>(vec[1]);
            AddValidator<FloatFieldValidator>(vec[2]);

            foreach (var cordinate in vec)
            {
                cordinate.textComponent.resizeTextForBestFit = true;
                cordinate.textComponent.horizontalOverflow = HorizontalWrapMode.Wrap;
            }
        }

        private void OnValueChangedX(string str)
        {
            OnValueChanged(str, 0);
        }

        private void OnValueChangedY(string str)
        {
            OnValueChanged(str, 1);
        }

        private void OnValueChangedZ(string str)
        {
            OnValueChanged(str, 2);
        }

        private void OnEndEditX(string str)
        {
            OnEndEdit(str, 0);
        }

        private void OnEndEditY(string str)
        {
            OnEndEdit(str, 1);
        }

        private void OnEndEditZ(string str)
        {
            OnEndEdit(str, 2);
        }

        protected override void ReadField()
        {
            var value = (Vector3)fieldInfo.GetValue(obj);

            // Assigning the texts raises onValueChanged, which fills lastValue from the current
            // vector.
            vec[0].text = value.x.ToString();
            vec[1].text = value.y.ToString();
            vec[2].text = value.z.ToString();
        }

        private bool SetVector(string str, int index)
        {
            float value = 0;

            // Empty or unparsable text, such as a lone "-", leaves the field and the cache
            // unchanged and returns false.
            if (!string.IsNullOrEmpty(str) && float.TryParse(str, out value))
            {
                // Any zero component is stored as 0.001, even one just read from the field. Typing
                // 0 therefore stores 0.001.
                if (value == 0)
                {
                    value = 0.001f;
                }
                lastValue[index] = value;
                fieldInfo.SetValue(obj, new Vector3(lastValue[0], lastValue[1], lastValue[2]));

                return true;
            }

            return false;
        }

        private void OnValueChanged(string str, int index)
        {
           SetVector(str, index);
        }

        private void OnEndEdit(string str, int index)
        {
            if (!SetVector(str, index))
            {
                // On a failed end of edit, the input shows the cached value again; for example,
                // clearing the box restores the last parsed number.
                vec[index].text = lastValue[index].ToString();
            }
        }
    }
}
