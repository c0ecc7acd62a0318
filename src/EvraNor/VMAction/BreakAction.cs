/*
 * Block that, on entering, breaks the first ancestor that is not an AbstractCheckAction, skipping
 * over check containers; that may be its direct parent. Its OnUpdate returns false, so it finishes
 * at once.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    public class BreakAction : AbstractAction
    {
        public BreakAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }

        protected override void OnEnter()
        {
            AbstractAction p = parent;

            // 遍历查找上层容器（可以中断的容器）
            while ((p as AbstractCheckAction) != null)
            {
                p = p.parent;
            }

            // 中断容器执行
            if (p != null)
            {
                p.Break();
            }
        }

        protected override bool OnUpdate()
        {
            return false;
        }
    }

}
