/*
 * Turns the actor by RotateAction's angle over its duration around its local Z axis;
 * Transform.Rotate defaults to local space.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    public class RotateZAction : RotateAction 
    {
        public RotateZAction(string token, TA_Actor actor, string displayName)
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
    }
}
