/*
 * Value block that on entering publishes the product of its two float fields as text through
 * onChangeValue. For example, 2.5 times 4 gives "10", since float.ToString drops trailing zeroes.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 变量5乘法运算
    /// </summary>
    public class VariableOperatorMultiplyAction : VariableActionBase
    {
        [FieldAttribute("")]
        private float frontVariable; // 前因变量
        [FieldAttribute("", "×")]
        private float backVariable; // 后果变量

        public VariableOperatorMultiplyAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override void OnEnter()
        {
            onChangeValue();
        }

        public override string GetVariableValue()
        {
            return (frontVariable * backVariable).ToString();
        }
    }
}
