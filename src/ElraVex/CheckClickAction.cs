/*
 * Two check actions that call Check when the actor raises its click or mouse-over event. Each
 * subscribes in StartCheck and unsubscribes in StopCheck, so the handler only runs while the check
 * is active.
 */
using UnityEngine;
using EvraNor;

namespace ElraVex
{
	public class CheckClickAction : TA_ActioRootCheckBase
	{
		public CheckClickAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		/// <summary>
		/// Pairs with StopCheck; without the removal, clicks would keep calling Check after the
		/// check ends.
		/// </summary>
		protected override void StartCheck ()
		{
			(actor as TA_Actor).OnClicked += OnClicked;
		}

		protected override void StopCheck ()
		{
			(actor as TA_Actor).OnClicked -= OnClicked;
		}

		void OnClicked (TA_Actor actor)
		{
			Check ();
		}
	}

	public class CheckMouseOverAction : TA_ActioRootCheckBase
	{
		public CheckMouseOverAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		protected override void StartCheck ()
		{
			(actor as TA_Actor).OnMouseOvered += OnMouseOvered;
		}

		protected override void StopCheck ()
		{
			(actor as TA_Actor).OnMouseOvered -= OnMouseOvered;
		}

		void OnMouseOvered (TA_Actor actor)
		{
			Check ();
		}
	}
}
