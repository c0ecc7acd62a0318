/*
 * Value block that on entering publishes the sum of its two float fields as a string through
 * onChangeValue. For example, 1.5 and 2 give "3.5"; float.ToString formats the text in the current
 * culture.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 变量3加法运算
    /// </summary>
    public class VariableOperatorAddAction : VariableActionBase
    {
        [FieldAttribute("")]
        private float frontVariable; // 前因变量
        [FieldAttribute("", "＋")]
        private float backVaribale; // 后果变量

        public VariableOperatorAddAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override void OnEnter()
        {
            onChangeValue();
        }

        public override string GetVariableValue()
        {
            return (frontVariable + backVaribale).ToString();
        }
    }

}
