/*
 * Container that runs all its children at once. Entering enters every child and records its index.
 * Each update advances every recorded child, and a child whose Update returns false is exited and
 * dropped. The container finishes when none remain. Break and exit clear the set after the base
 * class has exited the children.
 */
using System.Collections.Generic;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 并行执行动作集
    /// </summary>
    public class ParallelAction : CombinedAction
    {
        private HashSet<int> executeIndices = new HashSet<int>(); // 当前执行的动作下标集

        public ParallelAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }

        public ParallelAction(Actor owner)
            : base(owner)
        {
            
        }

        protected override void OnEnter()
        {
            executeIndices.Clear();
            for (int i = 0; i < actionSteps.Count; i++)
            {
                actionSteps[i].Enter();
                executeIndices.Add(i);
            }
        }

        protected override void OnBreak()
        {
            base.OnBreak();
            executeIndices.Clear();
        }

        protected override void OnExit()
        {
            base.OnExit();
            executeIndices.Clear();
        }

        protected override bool OnUpdate()
        {
            // A container with no children, such as a root without blocks, finishes on its first
            // update.
            if (0 == executeIndices.Count)
            {
                return false;
            }

            for (int i = 0; i < actionSteps.Count; i++)
            {
                // Children are handled in index order within one frame. When child 0 ends, child 1
                // is still updated in that same pass.
                if (executeIndices.Contains(i) && !actionSteps[i].Update())
                {
                    actionSteps[i].Exit();
                    executeIndices.Remove(i);
                }
            }
            return executeIndices.Count > 0;
        }
    }

}
