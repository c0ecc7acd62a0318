/*
 * CloneAction spawns a copy of a chosen actor through the scene manager. The source is the owner
 * or a VM actor, using the same self-first picker indexing as the appearance actions.
 * DeleteThisCloneAction destroys its owner only when that owner is such a copy.
 */
using System;
using System.Collections.Generic;
using EvraNor;
using EvraNor.VMAction;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ElraVex
{
	[ActionConfig (TitleAfter = "Actor")]
	public class CloneAction : TA_ActionBase
	{
		[Field ("Clone")]
		[EvraNor.VMAction.List (typeof(CloneAction), "GetActorNameList", "GetCurrentActor", "SetActorIndex")]
		private long actorUID = -1;

		public CloneAction (string token, Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		public List<string> GetActorNameList ()
		{
			List<string> list = new List<string> () { "Key_Self" };
			list.AddRange (VM.instance.GetActorNameList (owner));
			return list;
		}

		public int GetCurrentActor ()
		{
			if (actorUID == owner.uid)
				return 0;
			return VM.instance.GetActorIndex (actorUID, owner) + 1;
		}

		public void SetActorIndex (int index)
		{
			var actor = VM.instance.GetActorByIndex (index - 1, owner);
			if (actor == null)
				actor = owner;
			actorUID = actor.uid;
		}

		protected TA_Actor GetActor ()
		{
			var actor = VM.instance.GetActorByUID (actorUID) as TA_Actor;
			if (actor == null)
				actor = owner;
			return actor;
		}

		protected override void OnEnter ()
		{
			base.OnEnter ();

			var actor = GetActor ();
			// The callback records each clone and places it at the owner's position, not at the
			// source actor's position.
			TA_SceneManager.Instance.CloneActorAndAction (actor, cloneGo => {
				TA_SceneManager.Instance.clonedGos.Add (cloneGo);
				Debug.Log (owner.position);
				cloneGo.transform.position = owner.transform.position;
				TA_Actor cloneActor = cloneGo.GetComponent<TA_Actor>();
				// The flag lets DeleteThisCloneAction destroy this copy; actors without the flag
				// are left alone.
				cloneActor.is_Cloned = true;

				// The clone's environment starts only after it has been placed and flagged.
				VM.instance.GetEnv (cloneActor).Start ();
			});
		}
	}

	public class DeleteThisCloneAction : TA_ActionBase
	{
		public DeleteThisCloneAction (string token, Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		protected override void OnEnter ()
		{
			if (owner.is_Cloned) {
				UnityEngine.Object.Destroy (owner.gameObject);
			}
		}
	}
}
