/*
 * Plays a chosen animation on the owner and replays it whenever its reported length runs out.
 * OnUpdate always returns true, so the action never finishes by itself; exiting stops the
 * animation. The picker shows the owner's animation names, localized through
 * TA_LocalizationManager.
 */
using UnityEngine;
using EvraNor;
using System.Collections.Generic;
using EvraNor.VMAction;

namespace ElraVex
{
	class LoopPlayAnimAction : TA_ActionBase
	{
		private float currentTime;

		private float currentDuration;

		[Field ("animation")]
		[EvraNor.VMAction.List (typeof(LoopPlayAnimAction), "GetNameKeyList", "GetCurrentAnim", "SetAnimIndex", "LocalizeAnim")]
		string animName = string.Empty;

		public LoopPlayAnimAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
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
			// An out-of-range index stores an empty name.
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
			// PlayAnim's return value is used as the clip length that counts down to the next
			// replay.
			currentDuration = owner.PlayAnim (animName, false);
		}

		protected override void OnExit ()
		{
			owner.StopAnim ();
			base.OnExit ();
		}

		protected override bool OnUpdate ()
		{
			currentDuration -= Time.deltaTime;
			// Replays each time the countdown runs out, so a 2 s clip restarts about every 2 s.
			if (currentDuration <= 0) {
				currentDuration = owner.PlayAnim (animName, false);
			}
			return true;
		}
	}
}
