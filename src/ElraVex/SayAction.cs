/*
 * Shows the text through the owner's UI actor with Say for duration seconds, then hides all its UI
 * on exit. The timer counts down by frame time, so duration 1 at 60 frames per second ends after
 * about 60 updates.
 */
using DG.Tweening;
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    class SayAction : TA_ActionBase
    {
        [EvraNor.VMAction.Field("say", "", "")]
        [Limit(30)]
        string text = string.Empty;

        
        [EvraNor.VMAction.Field("duration", "duration", "s")]
        [Limit(0, -1), NoZero]
        float duration = 1;
        
        float currentTime;

        public SayAction(string token, TA_Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override void OnEnter()
        {
            base.OnEnter();

            currentTime = duration;
            owner.uiActor.Say(text);
        }

        protected override void OnExit()
        {
            base.OnExit();

            owner.uiActor.HideAll();
        }

        protected override bool OnUpdate()
        {
            currentTime -= Time.deltaTime;
            return currentTime > 0;
        }
    }
}
