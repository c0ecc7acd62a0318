/*
 * Calls Check on the frame a chosen key goes down. The key is stored as a name from
 * TA_ActionUtil.KeyCodeList, shown through the matching string-key list, and parsed into a KeyCode
 * when checking starts.
 */
using System.Collections.Generic;
using UnityEngine;
using EvraNor.VMAction;

namespace ElraVex
{
	public class CheckKeyPressedAction : TA_ActioRootCheckBase
	{
		[Field ("key", postFix : "key")]
		[EvraNor.VMAction.List (typeof(CheckKeyPressedAction), "GetKeyNameList", "GetCurrentKeyIndex", "SetKey")]
		private string keyCode = "A";

		/// <summary>
		/// Parsed form of keyCode; it stays KeyCode.A until StartCheck runs.
		/// </summary>
		private KeyCode key = KeyCode.A;

		public CheckKeyPressedAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		public List<string> GetKeyNameList ()
		{
			return TA_ActionUtil.KeyCodeStringKeyList;
		}

		public int GetCurrentKeyIndex ()
		{
			return TA_ActionUtil.KeyCodeList.IndexOf (keyCode);
		}

		public void SetKey (int index)
		{
			// An out-of-range index clears the key, and StartCheck then passes the check at once.
			if (0 <= index && index < TA_ActionUtil.KeyCodeList.Count)
				keyCode = TA_ActionUtil.KeyCodeList [index];
			else
				keyCode = string.Empty;
		}

		protected override void StartCheck ()
		{
			// An empty key passes the check immediately instead of waiting for input.
			if (string.IsNullOrEmpty (keyCode))
				Check ();
			else
				key = (KeyCode)System.Enum.Parse (typeof(KeyCode), keyCode);
		}

		protected override void StopCheck ()
		{
		}

		protected override bool OnUpdate ()
		{
			if (Input.GetKeyDown (key))
				Check ();
			return base.OnUpdate ();
		}
	}
}
