/*
 * Value block that reports one VM variable's value as text. On entering, it hands the value to the
 * field editor or host through onChangeValue. An index of -1 yields "0" without reading the
 * variable list.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 单个变量
    /// </summary>
    public class SingleVariableAction : VariableActionBase
    {
        [FieldAttribute("")]
        [VariableAttribute(true)]
        private int variableIndex; // 变量的编号

        private float variableTargetValue; // 变量要改变的目标数值

        public SingleVariableAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override void OnEnter()
        {
            onChangeValue();
        }

        public override string GetVariableValue()
        {
            //得到该变量的值
            if (variableIndex == -1)
                return 0.ToString();
            else
                return VM.instance.variableList[variableIndex].ToString();
        }
    }

}
