/*
 * Does nothing on entry and reports itself finished at its first update. It derives from
 * AbstractAction directly, so it has no owner accessor.
 */
using System;
using DG.Tweening;
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    public class RandomColor : AbstractAction
    {

        System.Random rand = new System.Random();
        public RandomColor(string token, TA_Actor actor, string displayName) : base(token, actor, displayName)
        {
           

        }

        protected override void OnEnter()
        {
        }

        protected override bool OnUpdate()
        {
            return false;
        }
    }
}
