/*
 * Value block that on entering publishes front divided by back as text. Float division never
 * throws, so 1 divided by 0 gives positive infinity and 0 divided by 0 gives NaN.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 变量6除法运算
    /// </summary>
    public class VariableOperatorDivideAction : VariableActionBase
    {
        [FieldAttribute("")]
        private float frontVariable; // 前因变量
        [FieldAttribute("", "÷")]
        private float backVariable; // 后果变量

        public VariableOperatorDivideAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override void OnEnter()
        {
            onChangeValue();
        }

        public override string GetVariableValue()
        {
            return (frontVariable / backVariable).ToString();
        }
    }
}
