/*
 * Stores a chase speed but ends on its first update by returning false, without moving anything.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
	public class ChaseAction : TA_ActionBase
	{
		[Field ("speed")]
		private float chaseSpeed;

		public ChaseAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		protected override bool OnUpdate ()
		{
			return false;
		}
	}
}
