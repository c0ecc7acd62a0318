/*
 * Value block that on entering publishes front minus back as text through onChangeValue, to the
 * field editor or the host. For example, 2 minus 5 gives "-3".
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 变量4减法运算
    /// </summary>
    public class VariableOperatorSubtractAction : VariableActionBase
    {
        [FieldAttribute("")]
        private float frontVariable; // 前因变量
        [FieldAttribute("", "－")]
        private float backVariable; // 后果变量

        public VariableOperatorSubtractAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override void OnEnter()
        {
            onChangeValue();
        }

        public override string GetVariableValue()
        {
            return (frontVariable - backVariable).ToString();
        }
    }
}
