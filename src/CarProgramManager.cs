/*
 * Restores a car's saved program state and parts when the scene starts and writes them back on
 * request. Start waits a frame, attaches the TA_Actor, loads the competition data into the actor
 * and the shared VM message and variable lists, waits again, then registers the actor with the VM
 * and shows it in the program view. Save goes the other way through Racing_SceneNode into the same
 * per-user file.
 */
using System.Collections;
using Newtonsoft.Json;
using ElraVex;
using UIWidgets;
using UnityEngine;

public class CarProgramManager : MonoBehaviour
{
	public TA_ProgramView programView;

	private TA_Actor carActor;

	public Notify notify;

	private IEnumerator Start()
	{
		yield return null;
		carActor = base.gameObject.DemandComponent<TA_Actor>();
		LoadCompetitionData();
		yield return null;
		// Registered only after its components and the VM lists have been filled.
		carActor.AddToVM();
		programView.SetActor(carActor, false);
	}

	private void LoadCompetitionData()
	{
		// Clears the shared VM lists first so entries from an earlier scene do not mix with the
		// loaded ones.
		EvraNor.VM.instance.messageList.Clear();
		EvraNor.VM.instance.variableList.Clear();
		Racing_SceneNode racing_SceneNode = AuthenticationService.Instance.LoadCompetitionData();
		if (racing_SceneNode != null)
		{
			foreach (TA_ISerializable component in racing_SceneNode.Components)
			{
				component.ApplyProperties(carActor);
			}
			if (racing_SceneNode.messageList.Count > 0)
			{
				EvraNor.VM.instance.messageList.AddRange(racing_SceneNode.messageList);
			}
			if (racing_SceneNode.variableList.Count > 0)
			{
				Debug.Log(racing_SceneNode.variableList.Count);
			}
			foreach (object variable in racing_SceneNode.variableList)
			{
				// Each entry must be a DictionaryEntry; any other type throws
				// InvalidCastException.
				System.Collections.DictionaryEntry dictionaryEntry = (System.Collections.DictionaryEntry)variable;
				EvraNor.VM.instance.variableList.Add(dictionaryEntry.Key, dictionaryEntry.Value);
			}
			SetCarInformation(racing_SceneNode);
		}
	}

	private void SetCarInformation(Racing_SceneNode data)
	{
		// Nothing is applied when the main menu UI is not found.
		UINode_MainMenu uINode_MainMenu = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;
		if (uINode_MainMenu == null)
		{
			return;
		}
		uINode_MainMenu.chassisID = data.Chassis;
		uINode_MainMenu.shoesID = data.Shoe;
		uINode_MainMenu.bodyID = data.Body;
		CGameMgr.Instance.pCarModel.ChangeChassis(data.Chassis);
		CGameMgr.Instance.pCarModel.ChangeShoes(data.Shoe);
		CGameMgr.Instance.pCarModel.ChangeBody(data.Body);
		uINode_MainMenu.IEngineID = data.Engine;
		uINode_MainMenu.ITurbine = data.Turbine;
		uINode_MainMenu.ITransmission = data.Transmission;
		uINode_MainMenu.SetAttr();
	}

	public void Save(bool showNotify = false)
	{
		// Snapshots the whole car GameObject; part ids come from the main menu when present,
		// otherwise they keep their defaults.
		Racing_SceneNode racing_SceneNode = new Racing_SceneNode(base.gameObject);
		UINode_MainMenu uINode_MainMenu = UIMgr.Instance.GetUI(EM_UINode.emUI_MainMenu) as UINode_MainMenu;
		if (uINode_MainMenu != null)
		{
			racing_SceneNode.Chassis = uINode_MainMenu.chassisID;
			racing_SceneNode.Shoe = uINode_MainMenu.shoesID;
			racing_SceneNode.Body = uINode_MainMenu.bodyID;
			racing_SceneNode.Engine = uINode_MainMenu.IEngineID;
			racing_SceneNode.Turbine = uINode_MainMenu.ITurbine;
			racing_SceneNode.Transmission = uINode_MainMenu.ITransmission;
		}
		string saveData = JsonConvert.SerializeObject(racing_SceneNode, Formatting.Indented, TA_Serialization.ConverterSettings);
		AuthenticationService.Instance.SaveUserCompetitionDataLocal(saveData);
		if (showNotify)
		{
			notify.Template().Show(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_SAVE_SUCCESS"), 2f);
		}
	}

	public void BackToWorldMap()
	{
		CAudioManager.Inst.ClearUp();
		FadeTransition.instance.transitionScene("WorldMap", 0.5f, 0.5f, null, null, false);
	}
}
