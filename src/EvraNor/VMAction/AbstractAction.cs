/*
 * Base class for actor actions with an Enter, Update and Exit lifecycle that wraps subclass hooks.
 * Each action owns two lists of child actions, fieldActions and conditionActions. Enter and Update
 * drive those children before this action's own hook, while Exit runs its own hook first.
 * IsPlaying gates OnUpdate, and Break clears it without touching the children. Clone rebuilds an
 * action by reflection, copying fields and recursively cloning both child lists.
 */
using System;
using System.Collections.Generic;

namespace EvraNor.VMAction
{
    /// <summary>
    /// Actor执行行为的抽象基类
    /// </summary>
    public abstract class AbstractAction : IAction
    {
        /// <summary>
        /// 初始化Token, Actor, DisplayName, 设置IsPlaying为false
        /// </summary>
        /// <param name="token">行为类名</param>
        /// <param name="actor"> 对应的Actor引用</param>
        /// <param name="displayName">显示名, 如果为null会显示类型全名</param>
        public AbstractAction(string token, Actor owner, string displayName)
        {
            this.token = token;
            this.actor = owner;
            this.displayName = displayName;
            // A new action stays idle until Enter; Update returns false before then.
            IsPlaying = false;
        }
        /// <summary>
        /// 行为自定义名
        /// </summary>
        public string displayName { get; set; }

        /// <summary>
        /// 行为类名
        /// </summary>
        public string token { get; private set; }

        /// <summary>
        /// 所属的Actor
        /// </summary>
        public Actor actor { get; private set; }

        /// <summary>
        /// 父对象
        /// </summary>
        public AbstractAction parent { get; set; }

        /// <summary>
        /// 打断对应的行为
        /// </summary>
        public void Break()
        {
            // Unlike Exit, this leaves the child actions in their current state; by default
            // OnBreak just calls OnExit.
            IsPlaying = false;
            OnBreak();
        } 

        /// <summary>
        /// 进入运行状态
        /// </summary>
        public void Enter()
        {
            for (int i = 0; i < fieldActions.Count; ++i)
            {
                // host is reassigned on every Enter, so cloned or moved children point at their
                // current owner before they start.
                fieldActions[i].host = this;
                fieldActions[i].Enter();
            }
            for (int i = 0; i < conditionActions.Count; ++i)
            {
                conditionActions[i].host = this;
                conditionActions[i].Enter();
            }

            // This is set after the children enter, so OnEnter sees IsPlaying as true.
            IsPlaying = true;
            OnEnter();
        }

        /// <summary>
        /// 退出运行状态
        /// </summary>
        public void Exit()
        {
            // This action's OnExit runs first, then the children's Exit, so they stop playing too.
            IsPlaying = false;
            OnExit();
            for (int i = 0; i < fieldActions.Count; ++i)
            {
                fieldActions[i].Exit();
            }
            for (int i = 0; i < conditionActions.Count; ++i)
            {
                conditionActions[i].Exit();
            }
        }

        /// <summary>
        /// 更新对应的行为
        /// </summary>
        /// <returns>返回是否正在执行对应的行为</returns>
        public bool Update()
        {
            // Children are updated even when this action is stopped, and their return values are
            // ignored.
            for (int i = 0; i < fieldActions.Count; ++i)
            {
                fieldActions[i].Update();
            }
            for (int i = 0; i < conditionActions.Count; ++i)
            {
                conditionActions[i].Update();
            }

            if (IsPlaying == false)
            {
                return false;
            }

            // The subclass result decides whether the action is still running.
            return OnUpdate();
        }

        /// <summary>
        /// Copied by Clone along with the rest of the action.
        /// </summary>
        public float pos_x;
        public float pos_y;

        /// <summary>
        /// 是否正在执行对应的行为, 等价于 status == Status.Playing
        /// </summary>
        public bool IsPlaying { get; set; }

        /// <summary>
        /// 打断对应的行为, 即行为的IsPlaying设为false
        /// </summary>
        protected virtual void OnBreak()
        {
            OnExit();
        }

        /// <summary>
        /// 启用时调用
        /// </summary>
        protected virtual void OnEnter()
        {
        }

        /// <summary>
        /// 更新行为
        /// </summary>
        protected abstract bool OnUpdate();

        /// <summary>
        /// 关闭时调用
        /// </summary>
        protected virtual void OnExit()
        {
        }

        /// <summary>
        /// 克隆行为
        /// </summary>
        /// <param name="actor">行为对应的actor引用</param>
        /// <param name="cloneFields">是否克隆field, 仅供子类使用</param>
        /// <returns></returns>
        public virtual AbstractAction Clone(Actor actor = null, bool cloneFields = true)
        {
            // Subclasses need a public constructor taking (string, Actor, string) or
            // CreateInstance throws; the clone gets the actor argument, which is null by default,
            // not this action's actor.
            var finalAction = Activator.CreateInstance(this.GetType(), token, actor, displayName) as AbstractAction;
            finalAction.pos_x = pos_x;
            finalAction.pos_y = pos_y;

            if (cloneFields)
            {
                VMUtil.ForeachFields(this, (field, attr) =>
                {
                    var value = field.GetValue(this);

                    // ICloneable values are copied through Clone; other values, including
                    // reference types, are shared between the original and the clone.
                    if (value is ICloneable)
                    {
                        value = (value as ICloneable).Clone();
                    }
                    field.SetValue(finalAction, value);
                });
            }

            // Child lists are cloned even when cloneFields is false, and each child gets the same
            // actor and flag.
            foreach (var fieldAction in this.fieldActions)
            {
                var newFieldAction = fieldAction.Clone(actor, cloneFields) as VariableActionBase;
                newFieldAction.inputFieldIndex = fieldAction.inputFieldIndex;
                finalAction.fieldActions.Add(newFieldAction);
            }
            
            foreach (var conditionAction in this.conditionActions)
            {
                var newConditionAction = conditionAction.Clone(actor, cloneFields) as ConditionVariableActionBase;
                newConditionAction.conditionIndex = conditionAction.conditionIndex;
                finalAction.conditionActions.Add(newConditionAction);
            }

            return finalAction;
        }

        // 设置操作对象, 仅供编辑时使用
        public virtual void SetActor(Actor actor)
        {
            // Only this action changes; child actions keep their own actor.
            this.actor = actor;
        }

        /// <summary>
        /// Public and mutable; Enter, Update and Exit walk these lists by index in list order.
        /// </summary>
        public List<VariableActionBase> fieldActions = new List<VariableActionBase>();
        public List<ConditionVariableActionBase> conditionActions = new List<ConditionVariableActionBase>();
    }
}
