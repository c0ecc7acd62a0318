/*
 * Runs RotateAroundYAction's circular move around the actor's local X axis. The circle's centre
 * lies along its local forward direction, or backward when counterclockwise, and the Y variant's
 * angle sign is kept.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    public class RotateAroundXAction : RotateAroundYAction
    {
        public RotateAroundXAction(string token, TA_Actor actor, string displayName)
            : base(token, actor, displayName)
        {
          
        }

        protected override Vector3 axis
        {
            get
            {
                return UnityEngine.Vector3.right;
            }
        }


        protected override UnityEngine.Vector3 targetDirection
        {
            get { return UnityEngine.Vector3.forward; }
        }
    }
}
