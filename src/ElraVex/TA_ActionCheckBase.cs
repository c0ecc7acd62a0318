/*
 * Two check-action bases that expose the actor as a TA_Actor through owner, null for other actor
 * types, and give StartCheck and StopCheck empty bodies. The root variant also carries iconName,
 * and WhenStartAsCloneAction derives from it.
 */
using UnityEngine;
using EvraNor.VMAction;

namespace ElraVex
{
    public class TA_ActionCheckBase : AbstractCheckAction
    {
        public TA_ActionCheckBase(string token, EvraNor.Actor actor, string displayName)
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

        protected override void StartCheck()
        {
        }

        protected override void StopCheck()
        {
          
        }
    }

    /// <summary>
    /// Derived by WhenStartAsCloneAction, which sets isChecked during its update when the owner is
    /// a clone.
    /// </summary>
    public class TA_ActioRootCheckBase : AbstractCheckAction
    {
        public string iconName;
        public TA_ActioRootCheckBase(string token, EvraNor.Actor actor, string displayName)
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

        protected override void StartCheck()
        {
        }

        protected override void StopCheck()
        {

        }
   }
}
