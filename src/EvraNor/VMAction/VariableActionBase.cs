using System;
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// Base for value-producing blocks that plug into an input field of a parent block.
    /// </summary>
    public class VariableActionBase : AbstractAction
    {
        public event Action onVariableChanged; // 检查动作后的回调事件

        /// <summary>
        /// The index of the parent's input field this block fills, saved as vindex.
        /// </summary>
        public int inputFieldIndex; // 输入域的下标

        public VariableActionBase(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override bool OnUpdate()
        {
            return false;
        }
        public virtual string GetVariableValue() { return String.Empty; }

        /// <summary>
        /// The block whose input this one fills; set when that block enters.
        /// </summary>
        public AbstractAction host;

        /// <summary>
        /// The field editor showing the input takes the value; with none (a loaded or cloned
        /// program, or one of an actor not selected) it goes straight into the host's field.
        /// </summary>
        public void onChangeValue()
        {
            if (onVariableChanged != null)
                onVariableChanged.Invoke();
            else if (host != null)
                host.SetInputField(inputFieldIndex, GetVariableValue());
        }


    }
}
