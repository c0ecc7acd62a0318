/*
 * Two check actions over VM state. One sets isChecked once its ConditionVariableReceive reports
 * lastBool as true. The other reads a VM variable by index on each update, converts it to float,
 * and compares it with compareValue using the operator chosen by compareKeyIndex.
 */
using System.Collections.Generic;
using EvraNor;
using EvraNor.VMAction;
using EvraNor.VMEditor;
using UnityEngine;

namespace ElraVex
{
	public class CheckConditionVariableAction : TA_ActionCheckBase
	{
		[Field ("", postFix : "then")]
		private ConditionVariableReceive conditionVariable = new ConditionVariableReceive ();

		public CheckConditionVariableAction (string token, Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		protected override bool OnUpdate ()
		{
			if (conditionVariable.lastBool)
				isChecked = true;
			return base.OnUpdate ();
		}
	}

	public class CheckVariableCompareAction : TA_ActionCheckBase
	{
		[Field ("variable", postFix : "")]
		[EvraNor.VMAction.Variable (true)]
		private int variableIndex;

		[Field ("")]
		[EvraNor.VMAction.List (typeof(CheckVariableCompareAction), "GetCompareKeyList", "GetCurrentCompareIndex", "SetCompare")]
		private int compareKeyIndex;

		[Field ("")]
		[Limit (float.MinValue, float.MaxValue)]
		private float compareValue;

		private float currentVariableValue;

		public CheckVariableCompareAction (string token, Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		public List<string> GetCompareKeyList ()
		{
			return TA_ActionUtil.VariableCompreKeyList;
		}

		public int GetCurrentCompareIndex ()
		{
			return compareKeyIndex;
		}

		public void SetCompare (int i)
		{
			compareKeyIndex = i;
		}

		protected override bool OnUpdate ()
		{
			// The value goes through Convert.ToSingle, so the variable must hold something
			// convertible to float.
			currentVariableValue = System.Convert.ToSingle (VM.instance.variableList [variableIndex]);
			// Index order: 0 greater than, 1 at least, 2 equal, 3 less than, 4 at most; any other
			// index never sets isChecked. A value of 3 against compareValue 3 passes cases 1, 2
			// and 4.
			switch (compareKeyIndex) {
			case 0:
				if (currentVariableValue > compareValue)
					isChecked = true;
				break;
			case 1:
				if (currentVariableValue >= compareValue)
					isChecked = true;
				break;
			case 2:
				// This is exact float equality, so 2.9999 does not equal 3.
				if (currentVariableValue == compareValue)
					isChecked = true;
				break;
			case 3:
				if (currentVariableValue < compareValue)
					isChecked = true;
				break;
			case 4:
				if (currentVariableValue <= compareValue)
					isChecked = true;
				break;
			}
			Debug.Log (isChecked);
			return base.OnUpdate ();
		}
	}
}
