/*
 * Check actions that watch another actor chosen by UID. The base class builds the actor picker
 * and, when IncludingSelf is true, adds "Key_Self" in front and shifts indices by one. Both
 * overrides shown return false, so the picker holds only the VM's actor names and an unresolved
 * UID gives null. CheckActorDistAction sets isChecked when the target comes into range, once for
 * each entry into range.
 */
using System.Collections.Generic;
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
	public class CheckActorAction : TA_ActioRootCheckBase
	{
		[Field ("Actor", "to")]
		[EvraNor.VMAction.List (typeof(CheckActorAction), "GetActorNameList", "GetCurrentActor", "SetActorIndex")]
		private long actorUID = -1;

		public CheckActorAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		public virtual bool IncludingSelf {
			get {
				return false;
			}
		}

		public List<string> GetActorNameList ()
		{
			if (IncludingSelf) {
				List<string> list = new List<string> () { "Key_Self" };
				list.AddRange (VM.instance.GetActorNameList (owner));
				return list;
			}
			return VM.instance.GetActorNameList (owner);
		}

		public int GetCurrentActor ()
		{
			if (IncludingSelf && actorUID == owner.uid)
				return 0;
			return VM.instance.GetActorIndex (actorUID, owner) + (IncludingSelf ? 1 : 0);
		}

		public void SetActorIndex (int index)
		{
			var actor = VM.instance.GetActorByIndex (index + (IncludingSelf ? -1 : 0), owner);
			if (actor == null && IncludingSelf) {
				actor = owner;
			}
			// Without the self entry, an index with no actor stores -1.
			actorUID = actor == null ? -1 : actor.uid;
		}

		protected TA_Actor GetActor ()
		{
			var actor = VM.instance.GetActorByUID (actorUID) as TA_Actor;
			if (actor == null && IncludingSelf)
				actor = owner;
			return actor;
		}
	}

	public class CheckActorDistAction : CheckActorAction
	{
		[Field ("distance", "distance", postFix : "m")]
		[Limit (0f, -1f)]
		private float distance = 1f;

		/// <summary>
		/// Remembers whether the last update was in range, so isChecked is set once per entry into
		/// range rather than on every frame.
		/// </summary>
		private bool isIndistance;

		private float threshold = 1f;

		public CheckActorDistAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		public override bool IncludingSelf {
			get {
				return false;
			}
		}

		protected override bool OnUpdate ()
		{
			var _actor = GetActor ();
			if (_actor != null) {
				// Distances above the 1 m threshold accept any gap at or within distance. Smaller
				// distances instead need the gap to be within 1 m of distance: distance 0.5
				// accepts gaps up to 1.5.
				if (distance > threshold) {
					if (((_actor.position - owner.position).magnitude) <= distance) {
						if (!isIndistance) {
							isChecked = true;
							isIndistance = true;
						}
					} else {
						isIndistance = false;
					}
				} else if (Mathf.Abs (((_actor.position - owner.position).magnitude) - distance) <= threshold) {
					if (!isIndistance) {
						isChecked = true;
						isIndistance = true;
					}
				} else {
					isIndistance = false;
				}
			}
			return base.OnUpdate ();
		}
	}
}
