/*
 * Exception for an actor name clash; the clashing name goes in Source, not in the message.
 */
using System;

namespace EvraNor.Exception
{
    /// <summary>
    /// 与已有角色名冲突的异常
    /// </summary>
    public class ActorConflictException : System.Exception
    {
        public ActorConflictException(string name)
            : base("Actor Conflict")
        {
            this.Source = name;
        }
    }
}
