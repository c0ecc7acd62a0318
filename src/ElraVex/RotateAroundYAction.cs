/*
 * Moves the actor along a circle for a set time, turning it to face along its path. OnEnter fixes
 * the centre radius metres along the local target direction, flipped for counterclockwise, and
 * fixes the world rotation axis. Each update turns the transform around that centre by an angle
 * worked out from speed and the current distance, then points the actor along the step it took.
 * Subclasses swap the axis, the target direction and the angle sign.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    public class RotateAroundYAction : TA_ActionBase
    {
        [EvraNor.VMAction.Field("clockwise", "", "")]
        [List(typeof(RotateAroundYAction),
            "GetClockwiseNameKeyList",
            "GetCurrentClockwiseIndex",
            "SetClockwiseIndex",
            ""
        )]
        bool clockwise = true;


        [EvraNor.VMAction.Field("radius", "on", "mradiusrotate")]
        [NoZero, Limit(0, -1)]
        float radius = 1.0f;


        [EvraNor.VMAction.Field("speed")]
        [NoZero]
        float speed = 1.0f;

        [EvraNor.VMAction.Field("duration", "duration", "s")]
        [Limit(0, -1), NoZero]
        float duration = 1;

        UnityEngine.Vector3 target;

        float remainTime;

        UnityEngine.Vector3 curAxis = UnityEngine.Vector3.one;

        public RotateAroundYAction(string token, TA_Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected virtual UnityEngine.Vector3 targetDirection
        {
            get { return UnityEngine.Vector3.right; }
        }

        protected virtual UnityEngine.Vector3 axis
        {
            get { return UnityEngine.Vector3.up; }
        }

        protected virtual float angleDirection
        {
            get
            {
                return (GetCurrentClockwiseIndex() == 0)?1:-1;
            }
        }

        public List<string> GetClockwiseNameKeyList()
        {
            return TA_ActionUtil.ClockwiseKeyList;
        }

        public int GetCurrentClockwiseIndex()
        {
            return clockwise ? 0 : 1;
        }
        public void SetClockwiseIndex(int index)
        {
            // Any index other than 1 means clockwise.
            clockwise = (index == 1) ? false : true;
        }
      
        protected override void OnEnter()
        {
            remainTime = duration;

            var worldTargetDiect = owner.transform.TransformDirection(targetDirection * (clockwise?1:-1));
            target = owner.position + (worldTargetDiect * radius);

            // The axis is fixed in world space here, so the actor's own turning during each update
            // does not tilt the circle.
            curAxis = owner.transform.TransformDirection(axis).normalized;

        }

        protected override bool OnUpdate()
        {
            //绕目标点做圆周旋转
            var cur = owner.position;
            var offset = cur - target;
            var radius = offset.magnitude;
            // At zero distance the move is skipped, which avoids dividing by zero; the remaining
            // time still runs down.
            if (!Mathf.Approximately(radius, 0))
            {
                var moveStep = speed * Time.deltaTime;
                // Converts arc length to degrees, since step divided by radius is the angle in
                // radians. Example: speed 1, a 0.02 s frame and radius 1 give 0.02 / π × 180 ≈
                // 1.15°.
                float angleStep = ((moveStep / Mathf.PI) / radius) * 180  * angleDirection;

                owner.transform.RotateAround(target, curAxis , angleStep);

                owner.rotation = Quaternion.LookRotation(owner.position - cur);
            }
            remainTime -= Time.deltaTime;

            return remainTime > 0;
        }
    }
}
