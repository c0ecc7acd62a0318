using EvraNor.VMAction;
using UnityEngine;


/*
目的：节点检测 当游戏开始的时候  事件的发起
 */

namespace ElraVex
{
    /// <summary>
    /// Fires as soon as the run starts, in the original actor only: a clone starts its own
    /// scripts with WhenStartAsCloneAction.
    /// </summary>
    public class WhenStart : TA_ActioRootCheckBase
    {
        public WhenStart(string token, EvraNor.Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }

        protected override void OnEnter()
        {
            base.OnEnter();
            isChecked = !owner.is_Cloned;
        }
    }
}
