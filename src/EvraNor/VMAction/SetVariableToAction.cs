/*
 * Block that on entering stores variableTargetValue as the chosen VM variable, replacing whatever
 * it held. Its single update broadcasts that variable and finishes. Unlike the add block, it never
 * reads the old value.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 变量_改变某量to num
    /// </summary>
    class SetVariableToAction : AbstractAction
    {
        [FieldAttribute("")]
        [VariableAttribute(true)]
        private int variableIndex; // 变量的编号

        [FieldAttribute("to")]
        [Limit(float.MinValue, float.MaxValue)]
        private float variableTargetValue; // 变量的数值

        public SetVariableToAction(string token, Actor owner, string displayName)
            : base(token, owner, displayName)
        {

        }

        protected override void OnEnter()
        {
            VM.instance.ChangeVariableValue(variableIndex, variableTargetValue);
            base.OnEnter();
        }

        protected override bool OnUpdate()
        {
            VM.instance.BroadcastVariable(variableIndex);
            return false;
        }
    }

}
