/*
 * Block that on entering stores 0 under its variable index through
 * VM.instance.ChangeVariableValue. It then finishes on its first update, because OnUpdate returns
 * false.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 变量_创建变量
    /// </summary>
    public class CreatVariableAction : InputStaticActionBase
    {
        /// <summary>
        /// Marked VariableAttribute(false), whereas the blocks here that read or change a variable
        /// use true.
        /// </summary>
        [FieldAttribute("variable", "", "")]
        [VariableAttribute(false)]
        private int variableIndex; // 变量的编号

        public CreatVariableAction(string token, Actor owner, string displayName)
            : base(token, owner, displayName)
        {

        }

        protected override void OnEnter()
        {
            //将变量放在列表里，如果列表已存在该名称会重置为0
            VM.instance.ChangeVariableValue(variableIndex, 0);
            base.OnEnter();
        }

        protected override bool OnUpdate()
        {
            return false;
        }
    }

}
