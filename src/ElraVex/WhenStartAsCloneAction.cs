/*
 * Root check that sets isChecked on any update in which the owner is a clone, then returns the
 * base update's result. Nothing here clears it again.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;


/*
目的：节点检测 当克隆体产生的时候
 */

namespace ElraVex
{
    public class WhenStartAsCloneAction : TA_ActioRootCheckBase
    {
        public WhenStartAsCloneAction(string token, EvraNor.Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }
        protected override bool OnUpdate()
        {
            if (owner.is_Cloned)
            {
                isChecked = true;
            }
            return base.OnUpdate();
        }

    }
}
