/*
 * Sets isChecked on any update where the owner's distance to the active scene camera passes the
 * chosen comparison. Compare index 1 means at least distance, and index 0 means less than
 * distance.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;
using System.Collections.Generic;

namespace ElraVex
{
	public class CheckCameraDistanceAction : TA_ActioRootCheckBase
	{
		[Field ("checkmore")]
		[EvraNor.VMAction.List (typeof(CheckCameraDistanceAction), "GetCompareKeyList", "GetCurrentCompare", "SetCompare")]
		private bool moreThan;

		[Field ("distance", postFix : "m")]
		private float distance;

		public CheckCameraDistanceAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		public List<string> GetCompareKeyList ()
		{
			return TA_ActionUtil.CompareKeyList;
		}

		public int GetCurrentCompare ()
		{
			return moreThan ? 1 : 0;
		}

		public void SetCompare (int i)
		{
			moreThan = i == 1 ? true : false;
		}

		protected override bool OnUpdate ()
		{
			var dis = (TA_EditorApplication.ActiveSceneCamera.transform.position - owner.position).magnitude;
			// With distance 5, moreThan passes 5 but not 4.9; without it, only gaps under 5 pass.
			if ((moreThan && dis >= distance) || (!moreThan && dis < distance))
				isChecked = true;
			return base.OnUpdate ();
		}
	}
}
