using System;
using UnityEngine;

namespace EvraNor.VMAction
{
    /// <summary>
    /// randam函数
    /// </summary>
    public class VariableActionRandom : VariableActionBase
    {

        [FieldAttribute("", "from")]
        private int min = 1;

        [FieldAttribute("", "to")]
        private int max = 10;

        public VariableActionRandom(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {

        }

        protected override void OnEnter()
        {
            onChangeValue();
        }

        /// <summary>
        /// Both ends can come up: the defaults 1 and 10 give values from 1 to 10 (the integer
        /// Range excludes its upper bound, hence max + 1).
        /// </summary>
        public override string GetVariableValue()
        {
            return UnityEngine.Random.Range(min,max + 1).ToString();
        }
    }
}
