/*
 * Moves the owner at a fixed world-space velocity on each frame for duration seconds, then
 * finishes.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
	[ActionConfig (TitleAfter = "speed")]
	public class MoveAction : TA_ActionBase
	{
		private float remainTime;
		[Field ("speed", "on", postFix : "sspeed")]
		private Vector3 speed = Vector3.zero;

		[Field ("duration", "duration", postFix : "s")]
		[Limit (0f, -1)]
		[NoZero]
		private float duration = 1f;




		public MoveAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		protected override void OnEnter ()
		{
			remainTime = duration;
		}

		protected override bool OnUpdate ()
		{
			if (owner != null)
				owner.position = owner.position + speed * Time.deltaTime;
			remainTime -= Time.deltaTime;

			// Returns false once the remaining time is used up, but the last frame still moves:
			// duration 1 with 0.3 s steps moves on four frames.
			return remainTime > 0;
		}
	}
}
