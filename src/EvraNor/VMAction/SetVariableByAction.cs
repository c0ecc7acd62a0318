/*
 * Block that adds a float to a VM variable. On entering, it reads the current value, converts it
 * to float, adds variableByValue and stores the sum. Its single update broadcasts the variable and
 * finishes.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 变量_改变某量By num
    /// </summary>
    public class SetVariableByAction : AbstractAction
    {
        [FieldAttribute("")]
        [VariableAttribute(true)]
        private int variableIndex; // 变量的编号

        [FieldAttribute("add")]
        [Limit(float.MinValue, float.MaxValue)]
        private float variableByValue; // 变量的数值

        private float variableTargetValue; // 变量要改变的目标数值

        public SetVariableByAction(string token, Actor owner, string displayName)
            : base(token, owner, displayName)
        {

        }

        protected override void OnEnter()
        {
            // The stored value goes through Convert.ToSingle before the add. For example, a stored
            // 4 with variableByValue 2.5 stores 6.5.
            variableTargetValue = System.Convert.ToSingle(VM.instance.variableList[variableIndex]);
            variableTargetValue += variableByValue;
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
