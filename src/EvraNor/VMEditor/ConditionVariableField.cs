/*
 * Field editor that fills a ConditionVariableReceive field from a condition action's compare
 * result instead of from user input. SetConditionVariableLastBool moves the condition's editor
 * under this object, writes the current result and subscribes to the change event.
 * RemoveConditionVariable drops the subscription and shows the background again. Each change
 * writes the same lastConditionBool instance into the target field.
 */
using UnityEngine;
using UnityEngine.UI;
using EvraNor;
using System.Runtime.Serialization.Formatters.Binary;

namespace EvraNor.VMEditor
{
    public class ConditionVariableReceive
    {
        public bool lastBool;
    }

    public class ConditionVariableField : FieldEditor
    {
        public VMAction.ConditionVariableActionBase conditionVariableAction;
        public GameObject bg;

        public ConditionVariableReceive lastConditionBool = new ConditionVariableReceive();

        /// <summary>
        /// Empty because the value is written only when the condition changes; nothing is read back
        /// into a control.
        /// </summary>
        protected override void ReadField()
        {
        }

        public void SetConditionVariableLastBool(ActionEditor cdvEditor)
        {
            conditionVariableAction = cdvEditor.action as VMAction.ConditionVariableActionBase;

            cdvEditor.transform.parent = transform;
            cdvEditor.transform.SetSiblingIndex(transform.GetSiblingIndex());

            SetConditionVariableFieldValue();
            conditionVariableAction.onConditionVariableChanged += SetConditionVariableFieldValue;

            bg.SetActive(false);
        }

        public void RemoveConditionVariable()
        {
            // Must follow SetConditionVariableLastBool, since conditionVariableAction is null
            // otherwise.
            conditionVariableAction.onConditionVariableChanged -= SetConditionVariableFieldValue;
            conditionVariableAction = null;

            bg.SetActive(true);
        }

        private void SetConditionVariableFieldValue()
        {
            if (conditionVariableAction != null)
            {
                lastConditionBool.lastBool = conditionVariableAction.GetCompareResult();
            }
            else
            {
                // With no condition attached, the stored result is false.
                lastConditionBool.lastBool = false;
            }

            fieldInfo.SetValue(obj, lastConditionBool);
        }

        private void OnDestroy()
        {
            if (conditionVariableAction != null)
            {
                conditionVariableAction.onConditionVariableChanged -= SetConditionVariableFieldValue;
            }
        }
    }
}
