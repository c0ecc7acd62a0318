/*
作用：执行单个动画几次
*/


namespace ElraVex
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using EvraNor.VMAction;

    internal class PlayAnimByTimesAction : TA_ActionBase
    {
        /// <summary>
        /// Seconds left in the current play, taken from the clip length that PlayAnim returns.
        /// </summary>
        float currentDuration;

        [EvraNor.VMAction.Field("animation", "", "")]
        [List(typeof(PlayAnimByTimesAction), "GetNameKeyList", "GetCurrentAnim", "SetAnimIndex","LocalizeAnim")]
        string animName = string.Empty;

        [EvraNor.VMAction.Field("times")]
        [Limit(1, 10)]
        int times = 1;

        /// <summary>
        /// Plays still owed, counting the one running; OnEnter resets it from times.
        /// </summary>
        int countdown = 1;

        public PlayAnimByTimesAction(string token, TA_Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        public string LocalizeAnim(string key)
        {
            return TA_LocalizationManager.Instance.GetAnimName(key);
        }
        public List<string> GetNameKeyList()
        {
            return owner.animationNames;
        }
        public void SetAnimIndex(int index)
        {
            List<string> animations = GetNameKeyList();
            // An index outside the owner's animation list clears the choice rather than throwing.
            if (0 <= index && index < animations.Count)
            {
                animName = animations[index];
            }
            else
            {
                animName = string.Empty;
            }
        }

        public int GetCurrentAnim()
        {
            // Gives -1 when animName is not in the owner's list.
            return GetNameKeyList().IndexOf(animName);

        }

        protected override void OnEnter()
        {
            base.OnEnter();

            // PlayAnim returns 0 when there is no Animation component or no clip by that name, so
            // the next update already counts this play as over.
            currentDuration = owner.PlayAnim(animName, false);

            countdown = times;
        }

        protected override void OnExit()
        {
            owner.StopAnim();
            base.OnExit();
        }

        protected override bool OnUpdate()
        {
            currentDuration -= Time.deltaTime;

            // Example: times 3 with a 1.5 s clip counts down 3, 2, 1, 0 at each clip end. It
            // restarts the clip while the count is above zero, so the action ends about 4.5 s
            // after entry.
            if (currentDuration <= 0)
            {
                countdown--;
                if (countdown > 0)
                {
                    currentDuration = owner.PlayAnim(animName, false);
                }
            }

            return countdown > 0;
        }
    }
}
