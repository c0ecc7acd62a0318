/*
 * Sequence that repeats forever: when a pass over its children ends, the index goes back to -1, so
 * the next update re-enters child 0.
 */
namespace EvraNor.VMAction
{
    /// <summary>
    /// 循环动作
    /// </summary>
    public class LoopAction : CombinedAction
	{
		public LoopAction(string token, Actor actor, string displayName)
			: base(token, actor, displayName)
		{
		}

        protected override bool OnUpdate()
        {
            if (!base.OnUpdate())
            {
                currentExecuteLine = -1;
            }
            return true;
        }
    }

}
