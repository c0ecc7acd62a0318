/*
 * Moves the owner to a set world position on entry and reports itself finished at its first
 * update.
 */
namespace ElraVex
{
    using UnityEngine;

    public  class PositionAction : TA_ActionBase
    {
        [EvraNor.VMAction.Field("position")]
        Vector3 position;

        public PositionAction(string token, TA_Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override bool OnUpdate()
        {
            return false;
        }

        protected override void OnEnter()
        {
            // owner is a cast, so nothing moves when the actor is not a TA_Actor.
            if (owner != null)
            {
                owner.position = position;
            }
        }
    }
}
