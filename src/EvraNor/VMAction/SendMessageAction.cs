/*
 * Block that broadcasts its message index through VM.instance on its first update and then returns
 * false. It therefore sends once per run and finishes in that same call; OnEnter only defers to
 * the base.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 发送消息
    /// </summary>
    class SendMessageAction :  AbstractAction
    {
        [FieldAttribute("message", "")]
        [MessageAttribute(false)]
        private int messageIndex;

        public SendMessageAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }

        protected override void OnEnter()
        {
            base.OnEnter();
        }

        protected override bool OnUpdate()
        {
            VM.instance.BroadcastMessage(messageIndex);
            return false;
        }
    }
}
