/// <summary>
/// 这个比较特殊, 用于同时做两件事, 是开启一个检查, 然后直到检查满足
/// 或者出现意外跳出才结束这个检查.
/// 例如主角移动到某个地点, 或者主角打死某个怪. 就不能添加两次检查代码了
/// </summary>

using UnityEngine;
using EvraNor.Condition;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 检查某种条件的抽象基类
    /// 默认为条件成立时终止执行, 但Loop=true为条件不成立时终止
    /// </summary>
    public abstract class AbstractCheckAction : CombinedAction, ICondition
    {
        public AbstractCheckAction(string token, Actor actor, string displayName) :
            base(token, actor, displayName)
        {
        }
        
        protected abstract void StartCheck();
        protected abstract void StopCheck();

        protected bool isChecked = false;

        /// <summary>
        /// The flag is cleared and the check started before CombinedAction's own entry logic runs.
        /// </summary>
        protected override void OnEnter()
        {
            isChecked = false;
            StartCheck();
            base.OnEnter();
        }

        /// <summary>
        /// Subclasses call this when the condition is met; from then on, OnUpdate defers to
        /// CombinedAction.
        /// </summary>
        protected void Check()
        {
            isChecked = true;
            StopCheck();             
        }

       protected override void OnExit()
        {
            isChecked = false;
            // StopCheck can run again here after Check has already stopped it, so implementations
            // must tolerate repeated calls.
            StopCheck();
            base.OnExit();
        }

        protected override bool OnUpdate()
        {
            if (isChecked) return base.OnUpdate();

            // Until Check fires, the action keeps reporting itself as running.
            return true;
        }
    }
}
