/*
 * Check block tied to a message index. When checking starts, it registers its Check method with
 * VM.instance for that message. When checking stops, it removes the same handler for the current
 * messageIndex.
 */
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 检查收到消息后执行的动作
    /// </summary>
    class ReceiveMessageAction : ElraVex.TA_ActioRootCheckBase
    {
        [FieldAttribute("message", "")]
        [MessageAttribute(true)]
        private int messageIndex;

        public ReceiveMessageAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }

        protected override void StartCheck()
        {
            VM.instance.RegisterMessageHandler(messageIndex, Check);
        }

        protected override void StopCheck()
        {
            VM.instance.UnRegisterMessageHandler(messageIndex, Check);
        }
    }
}
