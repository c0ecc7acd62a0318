/*
 * Runs one actor's program from a root container, which the constructor sets to an empty
 * ParallelAction. Start enters the root, and each Update advances it until it reports done, then
 * exits it. Stop breaks the root only while m_isPlaying is set, and Update does nothing once that
 * flag is cleared. CacheState and RestoreState pass straight to the actor. ForeachPlayingActions
 * walks the tree depth-first below the root and visits only actions that are playing.
 */
using EvraNor.VMAction;
using System;

namespace EvraNor
{ 
    /// <summary>
    /// 可视化编程，以Actor为基础的解释执行环境
    /// </summary>
    public class Env
    {
        private bool m_isPlaying;

        public Env(Actor actor)
            : base()
        {
            this.actor = actor;
            actions = new ParallelAction(actor);
        }

        public CombinedAction actions
        {
            get;
            set;
        }

        public Actor actor
        {
            get;
            private set;
        }

        public bool IsPlaying()
        {
            return actions.IsPlaying;
        }

        public void CacheState()
        {
            actor.CacheState();
        }

        public void RestoreState()
        {
            actor.RestoreState();
        }

        public void Start()
        {
            m_isPlaying = true;
            actions.Enter();
        }

        public void Stop()
        {
            if (m_isPlaying)
            {
                actions.Break();
                m_isPlaying = false;
            }
        }

        /// <summary>
        /// 每帧更新
        /// </summary>
        /// <returns>true 继续执行后续帧，false 结束执行</returns>
        public bool Update()
        {
            if (!m_isPlaying)
            {
                return false;
            }

            bool ret;

            ret = actions.Update();

            if (!ret)
            {
                // Exit runs only on the frame the root first reports that it has finished.
                actions.Exit();
            }

            return ret;
        }

        public void ForeachPlayingActions(Action<AbstractAction> callback)
        {
            if (actions.IsPlaying)
            {
                ForeachPlayingActions(actions, callback);
            }
        }

        private void ForeachPlayingActions(CombinedAction action, Action<AbstractAction> callback)
        {
            foreach (AbstractAction a in action.actionSteps)
            {
                if (a.IsPlaying)
                {
                    callback(a);
                    // A playing container's own children are visited right after it, so the
                    // callback sees each parent before its descendants.
                    if (a is CombinedAction)
                    {
                        ForeachPlayingActions(a as CombinedAction, callback);
                    }
                }
            }
        }
    }
}
