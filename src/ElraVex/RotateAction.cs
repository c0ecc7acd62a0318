using DG.Tweening;
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    [ActionConfig(TitleAfter = "duration")]
    public abstract class RotateAction : TA_ActionBase
    {
        [EvraNor.VMAction.Field("angle",  "", "degree")]
        float angle;


        [EvraNor.VMAction.Field("duration", "time", "s")]
        [Limit(0, -1),NoZero]
        float duration = 1;


        float rotateStep;
        float currentAngle;
        UnityEngine.Vector3 startAngle;

        Tweener rotateTween;

        /// <summary>
        /// The local axis the actor spins around, given by each subclass.
        /// </summary>
        protected abstract Vector3 axis { get; }

        public RotateAction(string token, TA_Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override void OnEnter()
        {

            // Degrees per second; for example, 90 degrees over 2 s gives 45 per second. The limits
            // keep duration above zero, so this division never divides by zero.
            rotateStep = angle / duration;
            currentAngle = 0;
        }

        protected override bool OnUpdate()
        {

            float current = rotateStep * Time.deltaTime;
            owner.transform.Rotate(axis, current);

            currentAngle += current;
            // On the frame that reaches or passes the target (at once for an angle of 0), the
            // rotation is turned back by the overshoot so the total equals the angle exactly.
            if (Mathf.Abs(currentAngle) >= Mathf.Abs(angle))
            {
                owner.transform.Rotate(axis, angle - currentAngle);
                return false;
            }
            return true;
        }

        protected override void OnBreak()
        {
            base.OnBreak();

        }
    }
}
