/*
 * Condition block giving the AND of two received conditions. On entering it pushes the result
 * through onChangeConditionValue, to the slot's editor or the host's field. The receivers'
 * lastBool values are combined, so true with false gives false and only true with true gives true.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 条件变量且
    /// </summary>
    public class ConditionVariableAndAction : ConditionVariableActionBase
    {
        [FieldAttribute("", "", "")]
        private VMEditor.ConditionVariableReceive frontCondition = new VMEditor.ConditionVariableReceive(); // 条件变量接收器

        [FieldAttribute("", "and")]
        private VMEditor.ConditionVariableReceive backCondition = new VMEditor.ConditionVariableReceive(); // 条件变量接收器

        public ConditionVariableAndAction(string token, Actor owner, string displayName)
            : base(token, owner, displayName)
        {

        }

        protected override void OnEnter()
        {
            onChangeConditionValue();
        }

        public override bool GetCompareResult()
        {
            return frontCondition.lastBool && backCondition.lastBool;
        }
    }

}
