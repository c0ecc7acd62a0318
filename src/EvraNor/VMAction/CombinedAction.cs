/*
 * Container that runs its child list in sequence. Each update advances the current child, and when
 * that child's Update returns false it is exited and the next one entered. The container finishes
 * after the last child. Break sets a flag and exits every child, so the next update reports the
 * container finished; Exit breaks and exits all children. Clone and SetActor recurse over the
 * children, so a copied tree belongs to the new actor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvraNor.VMAction
{    
    /// <summary>
    /// 组合动作，包含递归顺序执行的子动作集
    /// </summary>
    public class CombinedAction : AbstractAction
    {
        public List<AbstractAction> actionSteps = new List<AbstractAction>(); // 子动作集
        /// <summary>
        /// -1 means no child has been entered yet. The first OnUpdate enters child 0 and returns
        /// true without updating it.
        /// </summary>
        protected int currentExecuteLine; // 当前正在执行的动作下标
        private bool isBreak; // 该组合动作是否被中断过

        public CombinedAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }

        public CombinedAction(Actor owner)
            : base(String.Empty, owner, String.Empty)
        { }

        protected virtual bool IsEOF(string[] lines, int line)
        {
            // A line counts as past the end when it is out of range, or when it holds "End" inside
            // a block with a token. The token-less root only ends at the end of lines.
            return lines == null ||
                line < 0 ||
                line >= lines.Length ||
                (!String.IsNullOrEmpty(token) && lines[line] == "End");
        }

        public void RemoveChild(AbstractAction child)
        {
            actionSteps.Remove(child);
            child.parent = null;
        }

        public void AddChild(AbstractAction child)
        {
            // Adding a child that is already present keeps one entry but still re-parents it here
            // and gives it this container's actor.
            if (!actionSteps.Contains(child))
            {
                actionSteps.Add(child);
            }
            child.parent = this;
            child.SetActor(actor);
        }

        protected override void OnEnter()
        {
            isBreak = false;
            currentExecuteLine = -1;
        }

        protected override void OnExit()
        {

            foreach (AbstractAction action in actionSteps)
            {
                if (null != action)
                {
                    action.Break();
                }

                action.Exit();
            }
        }

        protected override void OnBreak()
        {
            isBreak = true;

            for (int i = 0; i < actionSteps.Count; i++)
            {
                actionSteps[i].Exit();
            }
        }

        protected override bool OnUpdate()
        {
            if (0 == actionSteps.Count || isBreak)
            {
                return false;
            }

            // Trace with two children: the first call enters child 0. Later calls update it until
            // it ends; then it exits and child 1 is entered in that same call. When child 1 ends,
            // the container returns false.
            if (currentExecuteLine < 0)
            { // 启动子动作集
                currentExecuteLine = 0;
                actionSteps[0].Enter();
                return true;
            }

            if (currentExecuteLine < actionSteps.Count)
            {
                AbstractAction action = actionSteps[currentExecuteLine];
                if (!action.Update())
                { // 当子动作结束后跳转到下一个执行
                    action.Exit();

                    currentExecuteLine += 1;
                    if (currentExecuteLine >= actionSteps.Count)
                    {
                        return false;
                    }
                    else
                    {
                        actionSteps[currentExecuteLine].Enter();
                    }
                }
                return true;
            }

            return false;
        }

        public override AbstractAction Clone(Actor actor, bool cloneFields = true)
        {
            CombinedAction action = base.Clone(actor, true) as CombinedAction;

            foreach (AbstractAction step in actionSteps)
            {
                action.AddChild(step.Clone(actor, cloneFields));
            }
            return action;
        }

        public override void SetActor(Actor actor)
        {
            base.SetActor(actor);
            foreach (AbstractAction step in actionSteps)
            {
                step.SetActor(actor);
            }
        }
    }
}
