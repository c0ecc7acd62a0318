/*
 * Moves the owner in a straight line to targetPos over duration seconds while facing the direction
 * of travel. It snaps the owner onto the target when time runs out and again on exit.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
	[ActionConfig (TitleAfter = "duration")]
	public class MoveToAction : TA_ActionBase
	{
		[Field ("duration", "time", postFix : "s")]
		[NoZero]
		[Limit (0f, -1)]
		private float duration = 1f;

		[Field ("targetPos")]
		private Vector3 targetPos = Vector2.zero;

		private Vector3 direction = Vector3.zero;

		private float speed = 0;

		private float currentTime = 0;


		public MoveToAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		protected override void OnEnter ()
		{
			currentTime = 0;
			// Speed is distance over duration: 10 m in 2 s gives 5 m/s.
			speed = (owner.position - targetPos).magnitude / duration;
			direction = targetPos - owner.position;
		}

		protected override bool OnUpdate ()
		{
			if (owner == null)
				return false;
			
			// Uses the direction fixed on entry rather than re-aiming on each frame.
			owner.position = owner.position + direction.normalized * speed * Time.deltaTime;
			owner.rotation = Quaternion.LookRotation (direction);

			currentTime += Time.deltaTime;
			if (currentTime >= duration) {
				// Snapping removes any overshoot or shortfall left by uneven frame steps.
				owner.position = targetPos;
			}
			return currentTime < duration;
		}

		protected override void OnExit ()
		{
			// Exit places the owner at the target even when the move was cut short.
			owner.position = targetPos;
		}

		public override void SetActor (Actor actor)
		{
			base.SetActor (actor);
			// An unset (zero) target starts as the owner's current position.
			if (this.targetPos == Vector3.zero)
				this.targetPos = owner.position;
			if (targetPos != Vector3.zero && owner != null && targetPos == owner.position) {
				targetPos = owner.position;
			}
		}
	}
}
