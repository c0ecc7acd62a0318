/*
 * Chooses an action list for the current venue and registers each of its actions with the VM. The
 * chess venue forces the chess list; otherwise currentAction keeps its assigned value.
 */
using System;

using UnityEngine;
using Newtonsoft.Json;

using ElraVex;
using ElraVex.UI;
using EvraNor;
using EvraNor.VMAction;

public class TA_ProgramManager : TA_MonoBehaviourSingleton<TA_ProgramManager>
{
	public override bool CustomDontDestroyOnLoad
	{
		get
		{
			// Not kept across scene loads, so a new instance loads and registers actions in each
			// scene that contains it.
			return false;
		}
	}

	[NonSerialized]
	public ActionListConfig programConfig;

	public actionListType currentAction;

	private void Awake()
	{
		if (TA_EditorApplication.CurrentVenueName
			== TA_Venue.Chess.ToString())
		{
			currentAction = actionListType.chess;
		}

		programConfig = ActionListConfig.Load(currentAction);
		InitActions();
	}

	private void InitActions()
	{
		foreach (ActionListItem item in programConfig.actionList)
		{
			// Each config item becomes one VM action, and its display name is the localization key
			// rather than translated text.
			EvraNor.VM.instance.AddAction(new EvraNor.VMAction.ActionFactory.ActionInfo
			                               {
				type = item.actionType,
				name = item.ActionName,
				displayName = item.ActionNameKey,
				iconName = item.iconName
			});
        }
    }
}
