/*
 * Condition block that on entering publishes the negation of one received condition's lastBool.
 * The result goes through onChangeConditionValue to the slot's editor, or else to the host's
 * condition field.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 条件变量非
    /// </summary>
    public class ConditionVariableNotAction : ConditionVariableActionBase
    {
        [FieldAttribute("", "not")]
        private VMEditor.ConditionVariableReceive singleCondition = new VMEditor.ConditionVariableReceive(); // 条件变量接收器

        public ConditionVariableNotAction(string token, Actor owner, string displayName)
            : base(token, owner, displayName)
        {

        }

        protected override void OnEnter()
        {
            onChangeConditionValue();
        }

        public override bool GetCompareResult()
        {
            return !singleCondition.lastBool;
        }
    }

}
