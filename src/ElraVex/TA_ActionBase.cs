/*
 * Base for actions on a TA_Actor. owner casts the generic actor and is null for any other kind.
 * The default OnUpdate returns false, so an action that doesn't override it ends at its first
 * update.
 */
namespace ElraVex {
    using UnityEngine;
    using EvraNor.VMAction;

    public class TA_ActionBase : AbstractAction {

        public TA_ActionBase(string token, EvraNor.Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }

        public TA_Actor owner
        {
            get
            {
                return actor as TA_Actor;
            }
        }

        protected override bool OnUpdate()
        {
            return false;
        }
    }
}
