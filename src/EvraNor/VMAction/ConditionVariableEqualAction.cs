/*
 * Condition block that on entering publishes whether its two float fields are equal. It uses exact
 * float ==, so 2.0 and 2.00001 compare unequal and give false.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 条件动作等于
    /// </summary>
    public class ConditionVariableEqualAction : ConditionVariableActionBase
    {
        [FieldAttribute("")]
        private float frontValue; // 前因值

        [FieldAttribute("Equal")]
        private float backValue; // 后果值

        public ConditionVariableEqualAction(string token, Actor owner, string displayName)
            : base(token, owner, displayName)
        {
        }

        protected override void OnEnter()
        {
            onChangeConditionValue();
        }

        public override bool GetCompareResult()
        {
            return (frontValue == backValue);
        }
    }
}
