/*
 * Sequence repeated a set number of times. OnEnter copies times into curTimes. Each finished pass
 * resets the index and decrements the count, and the block ends once the count reaches 0. With
 * times 3, passes end at counts 2, 1 and 0, so three passes run.
 */
namespace EvraNor.VMAction
{
    /// <summary>
    /// 循环几次
    /// </summary>
    public class LoopByTimesAction : CombinedAction
    {
        [FieldAttribute("", "", "t")]
        [LimitAttribute(0.0f, -1.0f)]
        [NoZeroAttribute()]
        private int times = 1;

        private int curTimes;

        public LoopByTimesAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }

        protected override void OnEnter()
        {
            base.OnEnter();
            curTimes = times;
        }

        protected override bool OnUpdate()
        {
            if (!base.OnUpdate())
            {
                currentExecuteLine = -1;
                curTimes--;
                return curTimes > 0;
            }
            return true;
        }
    }
}
