/*
 * All the work happens in OnExit. It breaks every running action in the owner's environment that
 * is a LoopPlayAudioAction, a type test that also matches PlayAudioAction and
 * PlayAudioByTimesAction, then stops the AudioSource.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    class StopAllAudioAction : TA_ActionBase
    {
        public StopAllAudioAction(string token, TA_Actor actor, string displayName)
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
                    if (action is LoopPlayAudioAction)
                    {
                        action.Break();
                    }
                 });
            }
            // The source is stopped even when the owner has no environment.
            owner.audioSource.Stop();
        }
        protected override bool OnUpdate()
        {

            return false;
        }
    }
}
