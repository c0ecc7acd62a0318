/*
 * Condition block that on entering publishes whether frontValue is strictly above backValue. For
 * example, 5 over 3 gives true and equal values give false. GetCompareResult also writes the
 * result to the Unity log each time it is called.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 条件动作大于
    /// </summary>
    public class ConditionVariableMoreAction : ConditionVariableActionBase
    {
        [FieldAttribute("")]
        private float frontValue; // 前因值

        [FieldAttribute("More")]
        private float backValue; // 后果值

        public ConditionVariableMoreAction(string token, Actor owner, string displayName)
            : base(token, owner, displayName)
        {
        }

        protected override void OnEnter()
        {
            onChangeConditionValue();
        }

        public override bool GetCompareResult()
        {
            Debug.Log(frontValue > backValue);
            return frontValue > backValue;
        }
    }
}
