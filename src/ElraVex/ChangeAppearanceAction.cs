/*
 * A base action and three subclasses that change an actor's look when the action is entered: scale
 * up, scale down, or set visibility. The target is picked from a list whose index 0 is "Key_Self"
 * (the owner), followed by the VM's actor names, so the index helpers shift VM indices by one. A
 * UID that no longer resolves falls back to the owner.
 */
using System.Collections.Generic;
using EvraNor;
using EvraNor.VMAction;
using UnityEngine;

namespace ElraVex
{
	[ActionConfig (TitleAfter = "Actor")]
	public class ChangeAppearanceAction : TA_ActionBase
	{
		[Field ("Actor", "let")]
		[EvraNor.VMAction.List (typeof(ChangeAppearanceAction), "GetActorNameList", "GetCurrentActor", "SetActorIndex")]
		private long actorUID = -1;

		public ChangeAppearanceAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		public List<string> GetActorNameList ()
		{
			// Index 0 is the owner; VM index n appears at n + 1.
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
			// Index 0 maps to VM index -1; when that or any other index finds no actor, the
			// owner's UID is stored.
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
	}

	public class EnlargeAction : ChangeAppearanceAction
	{
		[Field ("percent", postFix : "percent")]
		[Limit (100f, 1000f)]
		private int percent = 100;

		public EnlargeAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		protected override void OnEnter ()
		{
			var actor = GetActor ();
			// Multiplies the current scale, so repeated entries compound: at 250 percent, scale 2
			// becomes 5.
			actor.scale *= percent / 100.0f;
		}
	}


	public class ShrinkAction : ChangeAppearanceAction
	{
		[Field ("percent", postFix : "percent")]
		[Limit (1f, 100f)]
		private int percent = 100;

		public ShrinkAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		protected override void OnEnter ()
		{
			var actor = GetActor ();
			// Shrinks the same way: at 50 percent, scale 2 becomes 1.
			actor.scale *= percent / 100.0f;
		}
	}

	[ActionConfig (ShowTitle = false)]
	public class VisibleAction : ChangeAppearanceAction
	{
		static List<string> visibleNames = new List<string> (2) { "Key_Visible", "Key_Invisible" };

		[Field ("visible", "set")]
		[EvraNor.VMAction.List (typeof(VisibleAction), "GetVisibleNames", "GetCurrentVisible", "SetCurrentVisible")]
		private bool visible;

		public VisibleAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		public List<string> GetVisibleNames ()
		{
			return visibleNames;
		}

		public int GetCurrentVisible ()
		{
			// Index 0 is "Key_Visible" and 1 is "Key_Invisible".
			return visible ? 0 : 1;
		}

		public void SetCurrentVisible (int index)
		{
			// Any index other than 1 means visible.
			visible = index == 1 ? false : true;
		}

		protected override void OnEnter ()
		{
			GetActor ().visible = visible;
		}
	}
}
