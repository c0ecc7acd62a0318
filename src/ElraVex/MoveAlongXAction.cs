/*
 * Moves the owner along one of its own local axes at a set speed for duration seconds. The axis
 * comes from dir: right here, up and forward in the two subclasses. The velocity flips sign when
 * the direction's index in TA_ActionUtil.DirectionList is 1, and it is turned into world space
 * once on entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
	public class MoveAlongXAction : TA_ActionBase
	{
		private float remainTime;
		#region Turn Param
		[EvraNor.VMAction.List (typeof(MoveAlongXAction), "GetDirectionNameKeyList", "GetCurrentDirectionIndex", "SetDirectionIndex")]
		[Field ("direction", postFix : "move")]
		private string direction = string.Empty;

		[Field ("speed")]
		[NoZero]
		private float speed = 1f;
		#endregion

		[Field ("duration", "duration", postFix : "s")]
		[Limit (0f, -1)]
		[NoZero]
		private float duration = 1f;

		private Vector3 velocity = Vector2.zero;

		public MoveAlongXAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		virtual protected Vector3 dir {
			get {
				return Vector3.right;
			}
		}

		public List<string> GetDirectionNameKeyList ()
		{
			return TA_ActionUtil.DirectionKeyList;
		}

		public int GetCurrentDirectionIndex ()
		{
			// Unknown or empty direction strings read as index 0.
			return Mathf.Max (0, TA_ActionUtil.DirectionList.IndexOf (direction));
		}

		public void SetDirectionIndex (int index)
		{
			direction = TA_ActionUtil.DirectionList [Mathf.Clamp (0, index, TA_ActionUtil.DirectionList.Count - 1)];
		}

		protected override void OnEnter ()
		{
			remainTime = duration;

			velocity = dir * speed;

			// Speed 2 along X with direction index 1 gives a local velocity of (-2, 0, 0).
			if (GetCurrentDirectionIndex () == 1) {
				velocity *= -1;
			}

			// Converted only once, so rotating the owner during the move does not bend its path.
			velocity = owner.transform.TransformDirection (velocity);
		}

		protected override bool OnUpdate ()
		{
			if (owner != null)
				owner.position = owner.position + velocity * Time.deltaTime;
			remainTime -= Time.deltaTime;

			// The action finishes once the full duration has counted down.
			return remainTime > 0;
		}
	}

	public class MoveAlongYAction : MoveAlongXAction
	{
		public MoveAlongYAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		/// <summary>
		/// Only the axis changes; the picker, timing and sign handling are inherited.
		/// </summary>
		protected override Vector3 dir {
			get {
				return Vector3.up;
			}
		}
	}

	public class MoveAlongZAction : MoveAlongXAction
	{
		public MoveAlongZAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		protected override Vector3 dir {
			get {
				return Vector3.forward;
			}
		}
	}
}
