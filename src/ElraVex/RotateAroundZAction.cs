/*
 * Runs RotateAroundYAction's circular move around the actor's local Z axis. The circle's centre
 * lies along its local up direction, or down when counterclockwise, and the angle sign is flipped
 * so clockwise turns by negative degrees.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    public class RotateAroundZAction : RotateAroundYAction
    {
        public RotateAroundZAction(string token, TA_Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override Vector3 axis
        {
            get
            {
                return UnityEngine.Vector3.forward;
            }
        }

        protected override UnityEngine.Vector3 targetDirection
        {
            get { return UnityEngine.Vector3.up; }
        }

        protected override float angleDirection
        {
            get
            {
                return (GetCurrentClockwiseIndex() == 0) ? -1 : 1;
            }
        }

    }
}
