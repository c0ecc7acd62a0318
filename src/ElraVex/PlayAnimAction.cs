/*
 * Plays a chosen animation on the owner for duration seconds, replaying it whenever the clip's
 * reported length runs out within that time, and stops it on exit. Two countdowns run side by
 * side: currentTime for the action and currentDuration for the current play.
 */
using UnityEngine;
using EvraNor;
using System.Collections.Generic;
using EvraNor.VMAction;

namespace ElraVex
{
	class PlayAnimAction : TA_ActionBase
	{
		private float currentTime;

		private float currentDuration;

		[Field ("animation")]
		[EvraNor.VMAction.List (typeof(PlayAnimAction), "GetNameKeyList", "GetCurrentAnim", "SetAnimIndex", "LocalizeAnim")]
		string animName = string.Empty;

		[Field ("duration", "duration", postFix : "s")]
		[Limit (0f, -1)]
		[NoZero]
		private float duration = 1f;

		public PlayAnimAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		public string LocalizeAnim (string key)
		{
			return TA_LocalizationManager.Instance.GetAnimName (key);
		}

		public List<string> GetNameKeyList ()
		{
			return owner.animationNames;
		}

		public void SetAnimIndex (int index)
		{
			List<string> list = GetNameKeyList ();
			// An out-of-range index clears the animation name.
			if (0 <= index && index < list.Count)
				animName = list [index];
			else
				animName = string.Empty;
		}

		public int GetCurrentAnim ()
		{
			return GetNameKeyList ().IndexOf (animName);
		}

		protected override void OnEnter ()
		{
			base.OnEnter ();
			currentDuration = owner.PlayAnim (animName, false);
			// currentTime counts down the action's own duration, separate from the clip length.
			currentTime = duration;
		}

		protected override void OnExit ()
		{
			owner.StopAnim ();
			base.OnExit ();
		}

		protected override bool OnUpdate ()
		{
			currentTime -= Time.deltaTime;
			currentDuration -= Time.deltaTime;
			// With a 1.5 s clip and duration 4, the clip replays at about 1.5 s and 3 s, and the
			// action ends after about 4 s.
			if (currentDuration <= 0 && currentTime >= 0) {
				currentDuration = owner.PlayAnim (animName, false);
			}
			// The action finishes on the first update after currentTime drops below zero.
			return currentTime >= 0;
		}
	}
}
