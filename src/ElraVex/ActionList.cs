/*
 * Loads one of three JSON action-list files from the streaming assets folder, chosen by an
 * actionListType value, and deserializes it into an ActionListConfig of type entries and action
 * items. After loading, each item turns its stored type name into a runtime Type, and items that
 * fail are removed, so a returned config holds only items with a resolved actionType. The config
 * then maps an action's Type to its list type entry, and a type name to all of its items. Save
 * does the reverse of Load by writing the Type's full name back into typeName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;


namespace ElraVex
{
	[Serializable]
	public class ActionListConfig
	{
		public List<ActionListType> typeList;
		public List<ActionListItem> actionList;

		static string normalFilePath {
			get {
				return Path.Combine (Application.streamingAssetsPath, "ActionList.json");
			}
		}
		static string carFilePath {
			get {
				return Path.Combine (Application.streamingAssetsPath, "CarActionList.json");
			}
		}
		static string chessFilePath {
			get {
				return Path.Combine (Application.streamingAssetsPath, "ChessActionList.json");
			}
		}

		public static ActionListConfig Load (actionListType type)
		{
			string loadPath = string.Empty;
			switch (type) {
			case actionListType.normal:
				loadPath = normalFilePath;
				break;
			case actionListType.car:
				loadPath = carFilePath;
				break;
			case actionListType.chess:
				loadPath = chessFilePath;
				break;
			}
			ActionListConfig config = null;
			// A path with a scheme is fetched through WWW, busy-waiting until it is done; a plain
			// path is read from disk only if the file exists.
			if (loadPath.Contains ("://")) {
				WWW www = new WWW (loadPath);
				while (!www.isDone) { }
				config = JsonConvert.DeserializeObject<ActionListConfig> (www.text);
			} else if (File.Exists (loadPath)) {
				config = JsonConvert.DeserializeObject<ActionListConfig> (File.ReadAllText (loadPath));
			}
			if (config != null && config.actionList != null) {
				// i advances only when the item is kept, because RemoveAt shifts the next item
				// into slot i.
				for (int i = 0; i < config.actionList.Count;) {
					if (!config.actionList [i].Load (config.typeList)) {
						config.actionList.RemoveAt (i);
						continue;
					}
					++i;
				}
			} else {
				// A config with no actionList is treated like a missing file, so the caller gets
				// null.
				config = null;
			}
			return config;
		}

		public ActionListType GetListType (Type actionType)
		{
			// Maps an action class to the list type named by the first item whose actionType
			// matches it.
			string typeName = actionList.Find (t => t.actionType == actionType).type;
			return typeList.Find (t => t.type == typeName);
		}

		public List<ActionListItem> GetActionList (string typeName)
		{
			return actionList.FindAll (t => t.type == typeName);
		}
	}

	[Serializable]
	public class ActionListType
	{
		public string type;
		public string typeKey;
		public Color typeColor = Color.white;
	}

	[Serializable]
	public class ActionListItem
	{
		public string typeName;
		[NonSerialized]
		public Type actionType;
		public string ActionName;
		public string ActionNameKey;
		public bool show;
		public string iconName;
		[NonSerialized]
		public int order;
		public string type;

		public bool useTypeColor = true;
		public Color color = Color.white;

		public bool Load (List<ActionListType> typeList)
		{
			if (!string.IsNullOrEmpty (typeName)) {
				actionType = Type.GetType (typeName);
			}
			return actionType != null;
		}

		public bool Save (List<ActionListType> typeList)
		{
			if (actionType == null)
				return false;
			typeName = actionType.FullName;
			return true;
		}
	}
}
