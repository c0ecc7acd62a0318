/*
 * Base for input blocks that do no per-frame work: OnUpdate returns false, so each one finishes on
 * its first update.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 静态输入快的基础
    /// </summary>
    public class InputStaticActionBase : AbstractAction
    {
        public InputStaticActionBase(string token, Actor owner, string displayName)
            : base(token, owner, displayName)
        {
        }

        protected override bool OnUpdate()
        {
            return false;
        }
    }
}
