using System;
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 条件变量动作功能性块的基础
    /// </summary>
    public class ConditionVariableActionBase : AbstractAction
    {
        /// <summary>
        /// Fired whenever the condition should be re-evaluated by whatever reads GetCompareResult.
        /// </summary>
        public event Action onConditionVariableChanged; // 检查动作后的回调事件

        /// <summary>
        /// Identifies which condition slot of the parent this block fills, and is saved as
        /// cdvIndex.
        /// </summary>
        public int conditionIndex; // 条件类型

        public ConditionVariableActionBase(string token, Actor owner, string displayName)
            : base(token, owner, displayName)
        {
        }

        /// <summary>
        /// Notifies listeners once and then finishes at once.
        /// </summary>
        protected override bool OnUpdate()
        {
            onChangeConditionValue();
            return false;
        }
        /// <summary>
        /// The base block always reports false.
        /// </summary>
        public virtual bool GetCompareResult() { return false; }

        /// <summary>
        /// The block whose condition slot this one fills; set when that block enters.
        /// </summary>
        public AbstractAction host;

        /// <summary>
        /// As for value blocks: the slot's editor takes the result, else the host's field does.
        /// </summary>
        public void onChangeConditionValue()
        {
            if (onConditionVariableChanged != null)
                onConditionVariableChanged.Invoke();
            else if (host != null)
                host.SetInputField(conditionIndex, new VMEditor.ConditionVariableReceive { lastBool = GetCompareResult() });
        }
    }
}
