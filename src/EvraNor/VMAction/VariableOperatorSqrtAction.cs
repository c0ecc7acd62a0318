/*
 * Value block that on entering publishes the square root of its one float field as text. For
 * example, 9 gives "3", and a negative input gives NaN from Mathf.Sqrt.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 变量开平方运算
    /// </summary>
    public class VariableOperatorSqrtAction : VariableActionBase
    {
        [FieldAttribute("", "sqrt")]
        private float backVaribale; // 后果变量

        public VariableOperatorSqrtAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override void OnEnter()
        {
            onChangeValue();
        }


        public override string GetVariableValue()
        {

            return Mathf.Sqrt(backVaribale).ToString();
        }
    }
}
