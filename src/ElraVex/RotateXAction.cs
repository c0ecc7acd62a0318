/*
 * Turns the actor by RotateAction's angle over its duration around its local X axis, because
 * Transform.Rotate with no Space argument uses local space.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    public class RotateXAction : RotateAction
    {
        public RotateXAction(string token, TA_Actor actor, string displayName)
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
    }
}
