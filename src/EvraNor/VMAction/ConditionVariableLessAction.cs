/*
 * Condition block that on entering publishes whether frontValue is strictly below backValue. For
 * example, 2 and 3 give true, while equal values such as 3 and 3 give false.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 条件动作小于
    /// </summary>
    public class ConditionVariableLessAction : ConditionVariableActionBase
    {
        [FieldAttribute("")]
        private float frontValue; // 前因值

        [FieldAttribute("Less")]
        private float backValue; // 后果值

        public ConditionVariableLessAction(string token, Actor owner, string displayName)
            : base(token, owner, displayName)
        {
        }

        protected override void OnEnter()
        {
            onChangeConditionValue();
        }

        public override bool GetCompareResult()
        {
            return frontValue < backValue;
        }
    }
}
