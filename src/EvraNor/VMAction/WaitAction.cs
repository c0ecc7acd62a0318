/*
 * Container that waits duration seconds before running its children in sequence. Each update
 * subtracts the frame time, and the base sequence runs only once the timer is below zero. Setting
 * the timer to -1 keeps every later frame in that branch, because subtracting more time leaves it
 * negative.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 等待动作
    /// </summary>
    public class WaitAction : CombinedAction
    {     
        [FieldAttribute("duration", "", "s")]
        [Limit(0.0f, -1.0f)]
        [NoZeroAttribute()]
        private float duration = 1.0f;

        private float currentTime;

        public WaitAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }

        protected override void OnEnter()
        {
            base.OnEnter();
            currentTime = duration;
        }

        protected override bool OnUpdate()
        {
            if ((currentTime -= Time.deltaTime) < 0.0f)
            {
                currentTime = -1.0f;
                return base.OnUpdate();
            }

            return true;
        }
    }

}
