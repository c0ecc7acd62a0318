/*
 * Condition block giving the OR of two received conditions, published on entering through
 * onChangeConditionValue. The result is true if either receiver's lastBool is true: false with
 * true gives true, and only false with false gives false.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 条件变量或
    /// </summary>
    public class ConditionVariableOrAction : ConditionVariableActionBase
    {
        [FieldAttribute("", "", "")]
        private VMEditor.ConditionVariableReceive frontCondition = new VMEditor.ConditionVariableReceive(); // 条件变量接收器

        [FieldAttribute("", "or")]
        private VMEditor.ConditionVariableReceive backCondition = new VMEditor.ConditionVariableReceive(); // 条件变量接收器

        public ConditionVariableOrAction(string token, Actor owner, string displayName)
            : base(token, owner, displayName)
        {

        }

        protected override void OnEnter()
        {
            onChangeConditionValue();
        }

        public override bool GetCompareResult()
        {
            return frontCondition.lastBool || backCondition.lastBool;
        }
    }

}
