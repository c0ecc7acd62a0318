/*
 * All the work happens in OnExit. It breaks every running PlayAnimAction, PlayAnimByTimesAction
 * and LoopPlayAnimAction in the owner's VM environment, then sends the owner back toward its
 * default animation.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    class StopAllAnimAction : TA_ActionBase
    {
        public StopAllAnimAction(string token, TA_Actor actor, string displayName)
            : base(token, actor, displayName)
        {
          
        }

        protected override void OnEnter()
        {
            base.OnEnter();
        }
        protected override void OnExit()
        {
          
            base.OnExit();
            Env env = VM.instance.GetEnv(owner);
            if (env != null)
            {
                env.ForeachPlayingActions((action) => {
                    if (action is PlayAnimAction || action is PlayAnimByTimesAction || action is LoopPlayAnimAction)
                    {
                        action.Break();
                    }
                 });
            }
            // This runs even without an environment. StopAnim does nothing if the default clip is
            // already playing or nothing is playing.
            owner.StopAnim();
        }
        protected override bool OnUpdate()
        {

            return false;
        }
    }
}
