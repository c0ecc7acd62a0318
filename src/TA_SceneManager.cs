/*
 * Builds and rebuilds the editor scene for the current venue. Start picks a scene id, and Init
 * starts the Load coroutine. Load has the project manager load the saved scene and rebuilds its
 * node tree under sceneNodeGraphRoot through OnLoad, LoadSceneNode and CreateFromSceneNode. It
 * also spawns the venue background and raises SceneLoaded once loading ends. BeginSpawn fetches
 * resources as imported raw models or as asset-bundle prefabs, and CreateActor turns each one into
 * an editable actor with metadata. Save and export snapshot the same graph, and export also copies
 * the audio and raw model files the actors use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

using ElraVex;
using ElraVex.Utils;
using DG.Tweening;

public class TA_SceneManager : MonoBehaviour
{
	/// <summary>
	/// 類比 event TA_Project.SceneLoaded
	/// </summary>
	public delegate void TA_SceneLoadedEvent(bool loaded);


	/// <summary>
	/// Set in Awake with no check, so the instance that awoke most recently is the one returned.
	/// </summary>
	private static TA_SceneManager m_instance;
	public static TA_SceneManager Instance
	{
		get
		{
			return m_instance;
		}
	}

	private const string AquariumSceneBackgroundName = "OceanScene";
	//實驗室背景
	private const string LabSceneBackgroundName = "";
	//沙盒背景
	private const string SandboxSceneBackgroundName = "";

	/// <summary>
	/// Parent of every spawned actor. Its children form the graph that Save, SaveAs, Export and
	/// SetSceneNodeToProject snapshot, and OnLoad destroys them before rebuilding.
	/// </summary>
	public Transform sceneNodeGraphRoot;
	/// <summary>
	/// Background instance made by SpawnSceneBackgound and parented to this object; it is destroyed
	/// and replaced when a different prefab name is requested.
	/// </summary>
	private GameObject m_sceneBgGO;
	public GameObject SceneBgGO { get { return m_sceneBgGO; } }

	public TA_UISceneManager uiSceneManager;
	public ObjectToTexture snapshot;

	/// <summary>
	/// Gates Load's wait for the scene graph. It is set when OnLoad gets a null node, at the end of
	/// LoadSceneNode, or directly when no venue name is set.
	/// </summary>
	private bool m_isSceneLoaded = false;
	/// <summary>
	/// Set only after a background prefab has been instantiated; AddSpecialGameMethod waits on it.
	/// </summary>
	private bool m_isBackgroundLoaded = false;
	/// <summary>
	/// True from the start of a background load until that load succeeds; while m_vcd is null it
	/// makes SpawnSceneBackgound refuse another request.
	/// </summary>
	private bool m_isBackgroundLoading = false;
	/// <summary>
	/// Venue config resolved in Load. It supplies the fog density, background prefab name, camera
	/// move speed, and the scene id that Load switches to.
	/// </summary>
	private TA_VenueConfigData m_vcd;
	public TA_VenueConfigData VenueConfigData{ get{ return m_vcd; } }
	//當前載入的BgPName
	private string m_venueBgPrefabName;

	public GameObject LoadingView;
	public Progressbar progressBar;
	public Vector3 SceneBackgroundDefaultPos = new Vector3(0, -1.0f, 0);

	/// <summary>
	/// Static, so subscriptions outlive any single manager instance; Load raises it with true once
	/// loading is done.
	/// </summary>
	public static event TA_SceneLoadedEvent SceneLoaded;

	private TA_Venue  m_venueType;
	/// <summary>
	/// Set at the start of each Load from the current venue name; CheckIsChessVenue and Return read
	/// it.
	/// </summary>
	public TA_Venue CurrentVenue { get { return m_venueType; } }

	/// <summary>
	/// Scene id under which the graph is loaded, saved and exported. Load replaces it with the
	/// config's SceneBgId when a config is found.
	/// </summary>
	private string m_id = string.Empty;

	//Dialog
	[SerializeField]private UIWidgets.Dialog m_worldCahcheDialog;
	[SerializeField]private UIWidgets.Dialog m_worldTadiaoDialog;
	public Dialog WorldChacheDialog { get { return m_worldCahcheDialog; } }
	public Dialog WorldTadiaoDialog { get { return m_worldTadiaoDialog; } }
	/// <summary>
	/// Null until Start has read the dialogs' parents.
	/// </summary>
	public Transform WorldChacheDialogCanvas { get { return m_worldCahcheDialogCanvas; } } 
	public Transform WorldTadiaoDialogCanvas { get { return m_worldTadiaoDialogCanvas; } } 

	private Transform m_worldCahcheDialogCanvas;
	private Transform m_worldTadiaoDialogCanvas; 

	public Transform worldTextCanvas;

	void Awake()
	{
		m_instance = this;
	}

	void Start()
	{
		// The canvases are the dialogs' direct parents, captured here so the properties above can
		// expose them.
		m_worldCahcheDialogCanvas = m_worldCahcheDialog.transform.parent;
		m_worldTadiaoDialogCanvas = m_worldTadiaoDialog.transform.parent;

		// The current venue's scene node under key "1" supplies the default load key; if there is
		// no node or no key, Init gets an empty id.
		curNode = TA_ProjectManager.Instance.currentProject.GetSceneNode(TA_EditorApplication.CurrentVenueName, "1");
		if (curNode != null && curNode.DefultLoadKey != null)
			Init(curNode.DefultLoadKey);
		else
			Init(string.Empty);

		// Started alongside Load; it idles until the background instance exists.
		StartCoroutine(AddSpecialGameMethod());
	}

	public void Init(string id)
	{
		// Runs before m_id changes, so the graph now under sceneNodeGraphRoot is stored under the
		// id it was loaded with. An empty id skips this step.
		if (!string.IsNullOrEmpty(id))
			SetSceneNodeToProject();

		m_id = id;
		// The loading view stays up until Load has finished both the scene graph and model
		// loading.
		this.LoadingView.gameObject.SetActive(true);
		StartCoroutine(Load());

	}

	public void Save()
	{
		// Save and SaveAs differ only in the project manager call they make. Both stop the VM
		// first, then pass a fresh snapshot of the graph with m_id, and both log an error when no
		// venue name is set.
		if (!string.IsNullOrEmpty(TA_EditorApplication.CurrentVenueName))
		{
			EvraNor.VM.instance.Stop();
			TA_ProjectManager.Instance.SaveScene(TA_EditorApplication.CurrentVenueName, m_id, new TA_SceneNode(sceneNodeGraphRoot.gameObject));
		}
		else
		{
			Debug.LogError("TA_EditorApplication.CurrentVenueName is Empty.");
		}
	}

	public void SaveAs()
	{
		if (!string.IsNullOrEmpty(TA_EditorApplication.CurrentVenueName))
		{
			EvraNor.VM.instance.Stop();
			TA_ProjectManager.Instance.SaveSceneAs(TA_EditorApplication.CurrentVenueName, m_id, new TA_SceneNode(sceneNodeGraphRoot.gameObject));
		}
		else
		{
			Debug.LogError("TA_EditorApplication.CurrentVenueName is Empty.");
		}
	}


	public void Return()
	{
		if (string.IsNullOrEmpty(TA_EditorApplication.CurrentVenueName))
			return;

		// Leaving the venue stops the VM and clears its messages and variables. Venues whose
		// static config has an empty courseIconList go back to WorldMap; all others go to
		// CourseList.
		EvraNor.VM.instance.Stop();
		EvraNor.VM.instance.messageList.Clear();
		EvraNor.VM.instance.variableList.Clear();
		TA_VenueStaticConfig venueStaticConfig = TA_VenueConfig.Instance.GetVenueStaticData(CurrentVenue);
		if (string.IsNullOrEmpty(venueStaticConfig.courseIconList))
			FadeTransition.instance.transitionScene("WorldMap");
		else
			FadeTransition.instance.transitionScene("CourseList");
	}

	/// <summary>
	/// 移動SetSceneNode到插入的Canvas區
	/// </summary>
	private void SetSceneNodeToProject()
	{
		// Stores a fresh snapshot of sceneNodeGraphRoot in the project under the current venue
		// name and m_id.
		TA_ProjectManager.Instance.SetSceneNode(TA_EditorApplication.CurrentVenueName, m_id, new TA_SceneNode(sceneNodeGraphRoot.gameObject));
	}

	public void Export()
	{
		// OpenLoadPanel 是 "選擇資料夾" ，并非讀取
		TA_ProjectManager.Instance.OpenLoadPanel(null, string.Empty, true, true, null, OnExport, null);
	}

	/// <summary>
	/// Exports straight into the chosen folder and ignores fileName; unlike ExportTo, it creates or
	/// clears no ExportProject subfolder.
	/// </summary>
	private void OnExport(string path, string fileName)
	{
		Export(path);
	}

	public void ExportToDeskTop(Action completedAction)
	{
		string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
		string exportProjectDir = Path.Combine(path, "ExportProject");
		Debug.Log("ExportProjectDir : " + exportProjectDir);
		// Any earlier ExportProject folder is removed with its contents, so File.Copy, which does
		// not overwrite, does not meet files from a previous export.
		if (Directory.Exists(exportProjectDir))
			Directory.Delete(exportProjectDir, true);

		Export(exportProjectDir);

		// Export runs synchronously, so the callback fires after every file has been written; an
		// exception thrown in Export skips the callback.
		if (completedAction != null)
			completedAction();
	}

	public void ExportTo(string outputBase)
	{
		var exportProjectDir = Path.Combine(outputBase, "ExportProject");
		Debug.Log("ExportProjectDir : " + exportProjectDir);
		// Same clear-then-export steps as ExportToDeskTop, but under a base folder the caller
		// chooses.
		if (Directory.Exists(exportProjectDir))
			Directory.Delete(exportProjectDir, true);

		Export(exportProjectDir);
	}

	/// <summary>
	/// 產生專案導出, 所到指定的位置
	/// </summary>
	private void Export(string outPath)
	{
		//確保檔案目錄是存在的
		if (!Directory.Exists(outPath))
			Directory.CreateDirectory(outPath);


		// The exported project holds only the current venue, with one scene and one venue config,
		// both under m_id.
		TA_ProjectItem project = new TA_ProjectItem(TA_EditorApplication.CurrentVenueName);
		TA_SceneNode sceneNode = new TA_SceneNode(sceneNodeGraphRoot.gameObject);
		Dictionary<string, TA_VenueConfigData> venueConfigs = new Dictionary<string, TA_VenueConfigData>();
		//VenueConfigData
		venueConfigs[m_id] = GetCurrentVenueConfigData();
		//這樣才設定的下
		project.VenueConfig[TA_EditorApplication.CurrentVenueName] = venueConfigs;
        project.SetSceneNode(TA_EditorApplication.CurrentVenueName, m_id, sceneNode);
        // Create runs before the Sound and Model folders and the two JSON files are written next
        // to it.
        project.Create(outPath, "export");

        //=== audio =======================================================================
        //1.輸出音樂 -> sound.json
        //2.輸出模組 -> model.json

        //準備要輸出的音樂
		HashSet<string> outAudios = new HashSet<string>();
        //準備要輸出的模組
        HashSet<string> outModels = new HashSet<string>();

		ImportResourceFileList exportAudios = new ImportResourceFileList();
		List<TA_ExportToEditorResourceData> exportModels = new List<TA_ExportToEditorResourceData>();

		// Names are gathered from every actor the VM holds: audio names from each actor's action
		// tree, and the asset bundle names of Raw-type models. Streaming-asset models are not
		// exported.
		foreach (var actor in EvraNor.VM.instance.actorList)
		{
			GetAudios(EvraNor.VM.instance.GetEnv(actor).actions, outAudios);
			TA_MetaDataComponent metaData = actor.GetComponent<TA_MetaDataComponent>();
			if (metaData != null && metaData.metaData.AssetType == AssetType.Raw && !outModels.Contains(metaData.metaData.AssetBundlePath.AssetBundleName))
				outModels.Add(metaData.metaData.AssetBundlePath.AssetBundleName);
			
		}
		//1.
		var audioPath = Path.Combine(outPath, "Sound");
		if (!Directory.Exists(audioPath))
			Directory.CreateDirectory(audioPath);
		
		var modelPath = Path.Combine(outPath, "Model");
		if (!Directory.Exists(modelPath))
			Directory.CreateDirectory(modelPath);


		// Each audio file is copied under its own name, and its imported data is recorded under
		// that name in exportAudios.files, which becomes sound.json.
		foreach (var element in outAudios) 
		{
			var source = TA_AudioResourceManager.Instance.GetImportedAudioPath(element);
			File.Copy(source, Path.Combine(audioPath, element));

			exportAudios.files[element] = TA_AudioResourceManager.Instance.GetImportedAudioData(element);
		}
		//config
		File.WriteAllText(Path.Combine(outPath, "sound.json"), JsonConvert.SerializeObject(exportAudios));

		//2.
		foreach (var element in outModels)
		{
			// Each raw model file is copied from the model manager's path, and its data is added
			// to the list written as model.json.
			var source = TA_ModelResourceManager.Instance.GetModelFilePath(element);
			File.Copy(source, Path.Combine(modelPath, element));

			exportModels.Add(TA_ModelResourceManager.Instance.GetModelData(element));
		}
		//config
		File.WriteAllText(Path.Combine(outPath, "model.json"), JsonConvert.SerializeObject(exportModels));

		

    }
    /// <summary>
    /// Walks an action tree depth-first. A LoopPlayAudioAction adds its AudioField's name when
    /// isMyAudio is set, and a CombinedAction recurses into each step; other actions add nothing.
    /// Example: a combined action holding a loop-play of a user audio plus a nested combined action
    /// with another such loop-play yields both names.
    /// </summary>
    private void GetAudios(EvraNor.VMAction.AbstractAction action, HashSet<string> audioNames)
    {
        LoopPlayAudioAction playAudio = action as LoopPlayAudioAction;
        if (playAudio != null)
        {
            AudioField audioField = EvraNor.VMUtil.GetField<AudioField>(action);
            if (audioField != null && audioField.isMyAudio && !audioNames.Contains(audioField.audioName))
            {
                audioNames.Add(audioField.audioName);
            }
        }

        EvraNor.VMAction.CombinedAction combined = action as EvraNor.VMAction.CombinedAction;
        if (combined != null)
        {
            foreach (var call in combined.actionSteps)
                GetAudios(call, audioNames);

        }
    }

	/// <summary>
	/// 載入完session
	/// </summary>
	public void OnLoad(TA_SceneNode node)
	{
		
		// Callback from the project manager in Load. The caches, VM messages and VM variables are
		// cleared first, so the loaded node's lists replace the old contents instead of adding to
		// them.
		TA_AudioResourceManager.Instance.ClearCache();
		TA_ModelResourceManager.Instance.ClearCache();

		EvraNor.VM.instance.messageList.Clear();
		EvraNor.VM.instance.variableList.Clear();

		cachedList.Clear();
		// A null node leaves the existing graph untouched and lets Load continue at once.
		if (node == null)
		{
			m_isSceneLoaded = true;
		}
		else
		{
            //讀取訊息
			if (node.messageList.Count > 0)
				EvraNor.VM.instance.messageList.AddRange(node.messageList);

			if(node.variableList.Count > 0)
				Debug.Log(node.variableList.Count);

			//讀取變數組 
			foreach (DictionaryEntry kv in node.variableList)
			{
				EvraNor.VM.instance.variableList.Add(kv.Key, kv.Value);
			}
			//---

			foreach (Transform t in sceneNodeGraphRoot)
				cachedList.Add(t.gameObject);

			// The children are collected first and destroyed afterwards, so the loop over the
			// root's transform is not altered while it runs; Unity carries out Destroy at the end
			// of the frame.
			foreach (GameObject g in cachedList)
				Destroy(g);

			cachedList.Clear();

			// The rebuild runs as a coroutine, and m_isSceneLoaded becomes true only when it ends.
			StartCoroutine(LoadSceneNode(node, sceneNodeGraphRoot));
		}

		// The scene camera is reset to the venue camera position whether or not a node was given.
		TA_SceneCamera.Instance.resetCameraTrans(TA_EditorApplication.VenueCameraPosition,Vector3.zero);
	}


	public IEnumerator LoadSceneNode(TA_SceneNode sceneNode, Transform parent)
	{
		// Shared cache keyed by asset bundle name, so each resource is loaded once per
		// LoadSceneNode call even when many nodes use it.
		Dictionary<string, GameObject> cachedGameObjects = new Dictionary<string, GameObject>();
		foreach (TA_SceneNode child in sceneNode.Children)
		{
			TA_MetaData metadata = child.MetaData;
			// Yielding the nested enumerator makes Unity run it to the end before the next child
			// starts, so top-level nodes are built one after another.
			yield return CreateFromSceneNode(child, parent, cachedGameObjects,
					metadata.AssetBundlePath.AssetBundleName, GetNameKey(metadata),
					metadata.AssetType);
		}
		cachedGameObjects.Clear();

		m_isSceneLoaded = true;
	}

	/// <summary>
	/// key值紀錄ab下引用的郐目
	/// </summary>
	/// <param name="metaData"></param>
	/// <returns></returns>
	public string GetNameKey(TA_MetaData metaData)
	{
		// Streaming assets take their ShowNameKey from the resource array. Raw assets, and
		// streaming assets with no entry there, fall back to the bundle name. Example: a streaming
		// asset whose resource data has ShowNameKey K returns K.
		if (metaData != null && metaData.AssetType == AssetType.Streaming)
		{
			TA_ExportToEditorResourceData resourceData = TA_ResourceManager.Instance.ResourceArray.GetResourceData(metaData.AssetBundlePath.AssetBundleName);
			if (resourceData != null)
				return resourceData.ShowNameKey;
		}

		return metaData.AssetBundlePath.AssetBundleName;
	}

	public IEnumerator CreateFromSceneNode(TA_SceneNode sceneNode, Transform parent, Dictionary<string, GameObject> cachedGameObjects, string name = null, string nameKey = "", AssetType assetType = AssetType.Streaming)
	{
		GameObject actor = null;
		//同一個節點不需要在load
		bool finished = !string.IsNullOrEmpty(name) && cachedGameObjects.ContainsKey(name);
		// A name already in the cache, even one cached as null, skips BeginSpawn and the wait. An
		// empty name is never served from the cache.
		if (!finished)
		BeginSpawn(name, assetType, (_name, go) =>
		{
			// The callback may run at once or frames later; either way finished flips and the wait
			// loop ends.
			cachedGameObjects[name] = go; 
			finished = true;
		});
		// Waits one frame at a time until BeginSpawn reports back, with null when the resource
		// failed to load; such a node is left out with its children.
		while (!finished)
			yield return null;
		// A name cached as null also stops every later node with that name, together with its
		// children.
		if (cachedGameObjects[name] == null)
			yield break;
		
		// The cached object serves only as a template that CreateActor copies, so one loaded
		// resource serves every node that names it.
		actor = CreateActor(sceneNode, cachedGameObjects[name], name, nameKey, assetType);

		// Children are built after their parent, depth-first, and share the same cache.
		foreach (TA_SceneNode child in sceneNode.Children)
		{
			TA_MetaData metadata = child.MetaData;
			yield return CreateFromSceneNode(child, actor.transform, cachedGameObjects, 
					metadata.AssetBundlePath.AssetBundleName, GetNameKey(metadata), metadata.AssetType);
		}

		// Unless originalName is set, the GameObject takes the saved node name, after its children
		// have been built.
		if(!sceneNode.originalName)
			actor.name = sceneNode.Name;
		
	}

	private GameObject CreateActor(TA_SceneNode sceneNode, GameObject parent, string name, string nameKey, AssetType assetType)
	{
		// nameKey becomes the display name, and the bundle name serves as both resource name and
		// path. The actor starts at the origin and then takes the saved transform.
		var actor = CreateActor(nameKey, name, name, assetType, parent, Vector3.zero);
		actor.transform.SetTRS(sceneNode.Transform);

		// Each saved component writes its properties onto the actor's TA_Actor component.
		foreach (TA_ISerializable vmProperty in sceneNode.Components)
			vmProperty.ApplyProperties(actor.GetComponent<TA_Actor>());

		//重置棋盤上Actor的位置
		if (CheckIsChessVenue() == true)
		{
			// In the chess venue, each loaded piece is checked against the board at its position,
			// and then SetAllDark is called.
			TA_ChessSceneManager.Instance.ChessVenusCheckPiece(actor, actor.transform.position, true);
			TA_ChessSceneManager.Instance.SetAllDark();
		}
		return actor;
	}

	/// <summary>
	/// 建立actor
	/// </summary>
	/// <param name="actorName"> </param>
	/// <param name="resourceName"> 兩者都需要所以傳resourceName </param>
	/// <param name="resourcePath"> </param>
	/// <param name="resourceType"></param>
	/// <param name="resource"></param>
	/// <param name="position"> </param>
	/// <returns></returns>
	public GameObject CreateActor(string actorName, string resourceName, string resourcePath, AssetType resourceType, GameObject resource, Vector3 position)
	{
		// The copy keeps the resource's own local rotation, is moved to the Default layer and is
		// made active.
		var actor = Instantiate(resource, position, resource.transform.localRotation);
		TA_Helper.SetLayerRecursively(actor, TA_Helper.Layer.Default);
		actor.SetActive(true);

		// An empty display name falls back to the resource name, which may later be replaced by
		// its localized string.
		if (string.IsNullOrEmpty(actorName))
			actorName = resourceName;

		TA_ExposeToEditor exposeToEditor = actor.GetComponent<TA_ExposeToEditor>();

		// These defaults apply only to resources without their own TA_ExposeToEditor: mesh bounds,
		// model type, and unit custom bounds centered at zero.
		if (exposeToEditor == null)
		{
			exposeToEditor = actor.AddComponent<TA_ExposeToEditor>();
			exposeToEditor.BoundsType = TA_BoundsType.Mesh;
			exposeToEditor.ResType = TA_ResourceType.Model;
			exposeToEditor.CustomBounds.center = Vector3.zero;
			exposeToEditor.CustomBounds.extents = Vector3.one;
		}

		BoxCollider boxCollider = actor.GetComponent<BoxCollider>();
		// A missing collider is added as a unit trigger box at the origin; an existing collider is
		// kept as it is.
		if (boxCollider == null)
		{
			boxCollider = actor.AddComponent<BoxCollider>();
			boxCollider.center = Vector3.zero;
			boxCollider.size = Vector3.one;
			boxCollider.isTrigger = true;
		}

		if (exposeToEditor != null)
		{
			//如果有對名稱 -> 名稱
			string newName = "";
			// The name is tried as a localization key, and the localized text replaces it when one
			// is found.
			if (TA_LocalizationManager.Instance.TryGetString(actorName, out newName))
				actorName = newName;

			exposeToEditor.SetName(actorName);
		}
		// The metadata records asset type, name and path. Export, GetNameKey and
		// CloneActorAndAction read it back to locate the resource again.
		var metaData = actor.AddComponent<TA_MetaDataComponent>();
		metaData.SetAssetBundleData(resourceType, resourceName, resourcePath);

		// Passing false keeps the local values, so the given position is read as relative to
		// sceneNodeGraphRoot.
		actor.transform.SetParent(sceneNodeGraphRoot, false);
			
		return actor;
	}

	//這是使用portObj的Raw類型
	public void BeginSpawn(string path, AssetType type, Action<string, GameObject> callback)
	{
		// Raw types come from imported model files; every other type is loaded from a
		// streaming-assets asset bundle named by path.
		if (type == AssetType.Raw)
		{
			TA_ModelResourceManager.Instance.GetImportedGameObject(path, (name, go) => callback(name, go));
		}
		else
		{
			TA_ResourceManager.Instance.LoadFromStreamingAssetsPathAsync(path, path, (finalPath, name, assetType, ab) =>
			{
				// When the bundle fails to load the callback gets null, so a waiting
				// CreateFromSceneNode goes on.
				if (ab != null)
				{
					// The prefab is looked up under the lowercased path. Unload(false) frees the
					// bundle but keeps the loaded prefab usable.
					GameObject resource = TA_ResourceManager.Instance.Load(ab, path.ToLower(), typeof(GameObject)) as GameObject;
					ab.Unload(false);

					callback(name, resource);
				}
				else
					callback(name, null);
			});
		}
	}

	public void CloneActorAndAction(TA_Actor curActor, System.Action<GameObject> compeleteClone)
	{
        // The original actor's action tree is cloned at call time, before the asynchronous spawn
        // begins.
        EvraNor.Env curEnv = EvraNor.VM.instance.GetEnv(curActor);
        EvraNor.VMAction.AbstractAction curCloneAction = null;
        if (curEnv != null)
        {
            curCloneAction = curEnv.actions.Clone(curActor);
        }

		// The clone reuses the original's resource; if that load fails, compeleteClone is never
		// called.
		TA_MetaData curMeta = curActor.GetComponent<TA_MetaDataComponent>().metaData;
		Instance.BeginSpawn(curMeta.AssetBundlePath.AssetBundleName, curMeta.AssetType, (string name, GameObject gameObj) =>
		{
			// A resource that failed to load gives no clone.
			if (gameObj == null)
				return;
			string nameKey = Instance.GetNameKey(curMeta);
			GameObject clonedObj = Instance.CreateActor(nameKey, curMeta.AssetBundlePath.AssetBundleName, curMeta.AssetBundlePath.FilePath, curMeta.AssetType, gameObj, curActor.transform.position);
			// CreateActor copies the position; rotation and scale are copied here as local values.
			clonedObj.transform.localRotation = curActor.transform.localRotation;
			clonedObj.transform.localScale = curActor.transform.localScale;
			// From here on, curActor refers to the clone's TA_Actor; AddToVM runs before GetEnv
			// asks the VM for the clone's environment.
			curActor = clonedObj.GetComponent<TA_Actor>();
			if (curActor != null)
				curActor.AddToVM();

            if (curCloneAction != null)
            {
                curEnv = EvraNor.VM.instance.GetEnv(curActor);
                if (curEnv != null)
                {
                    // The clone's environment takes the cloned tree, rebound to its actor. The
                    // tree is then cloned again, so curCloneAction no longer holds the assigned
                    // copy.
                    curEnv.actions = curCloneAction as EvraNor.VMAction.CombinedAction;
                    curCloneAction.SetActor(curEnv.actor);
                    curCloneAction = curCloneAction.Clone();
                }
            }

			if(compeleteClone != null)
				compeleteClone(clonedObj);
		});
	}

	public bool SpawnSceneBackgound(string bgPName)
	{
		if (m_vcd == null && m_isBackgroundLoading) //代表正在" 載入中 "
            return false;

		// Requesting the prefab already shown returns false and keeps it; if that instance was
		// destroyed, the prefab loads again.
		if (string.Equals(m_venueBgPrefabName, bgPName) && m_sceneBgGO != null)
			return false;

		m_venueBgPrefabName = bgPName;
		// The old background is destroyed before the new one loads. An empty name leaves the scene
		// with no background and returns true.
		Destroy(m_sceneBgGO);

		if (string.IsNullOrEmpty(m_venueBgPrefabName))
		{
			//no bg required
			return true;
		}

		m_isBackgroundLoading = true;
		TA_ResourceManager.Instance.LoadFromStreamingAssetsPathAsync(m_venueBgPrefabName, m_venueBgPrefabName, (finalPath, name, type, ab) =>
		{
			if (ab != null)
			{
				GameObject resource = TA_ResourceManager.Instance.Load(ab, m_venueBgPrefabName.ToLower(), typeof(GameObject)) as GameObject;
				ab.Unload(false);

				m_sceneBgGO = Instantiate(resource);
				// The instance is parented to this manager with its local values kept.
				m_sceneBgGO.transform.SetParent(transform, false);
				// In the chess venue, the board is set to this manager's transform, which is also
				// the background's parent.
				if (CheckIsChessVenue() == true)
				{
					//將棋盤物件傳給場景管理器
					TA_ChessSceneManager.Instance.chessBoard = transform;
				}

				m_isBackgroundLoaded = true;
				m_isBackgroundLoading = false;
			}
		});

		// True means a load has started or no background is needed; the prefab arrives later
		// through the callback.
		return true;
	}


	/// <summary>
	/// 依據各VENUE給預設的場地背景
	/// </summary>
	/// <param name="venueName">Venuename.</param>
	public string GetSceneBackgroundByVenue(string venueName)
	{
		// Only Aquarium maps to a prefab name; DIY, Sandbox and any other venue get an empty name.
		string bgName = string.Empty;
		switch (venueName)
		{
			case "Aquarium":
				bgName = AquariumSceneBackgroundName;
				break;
			case "DIY": //Chess課程指定使用
				bgName = string.Empty;
				break;
			case "Sandbox":
				bgName = string.Empty;
				break;
			default:
				break;
		}

		return bgName;
	}

	private void InitVenueSetting()
	{
		//設定鏡頭移動速度

		//場景參數
		if (m_vcd != null)
		{
			// Called at the end of Load, so the config's camera move speed is applied once the
			// scene is ready; with no config, the speed stays as it was.
			TA_SceneCamera.Instance.MoveSpeed = m_vcd.CameraMoveSpeed;
        }
    }

    /// <summary>
    /// Returns the same value as VenueConfigData.
    /// </summary>
    public TA_VenueConfigData GetCurrentVenueConfigData()
    {
        return m_vcd;
    }

	private IEnumerator Load()
	{
		m_venueType = TA_ProjectManager.Instance.GetVenueTypeByName(TA_EditorApplication.CurrentVenueName);
		// The config is found through the background item that m_id selects in this venue. When a
		// config is found, m_id becomes its SceneBgId, and that id is used for the scene loaded
		// and saved afterwards.
		m_vcd = TA_ProjectManager.Instance.GetCurrentVenueConfigData(m_venueType, TA_VenueConfig.Instance.GetVenueSceneBgItemById(m_venueType, m_id).SceneBgId);

		//-------------------------
		if(m_vcd != null)
		{
			//回復預設值
			m_id = m_vcd.BgItem.SceneBgId;
		}

        TA_HierarchyWindow window = TA_EditorApplication.GetWindow(EditorWindowType.HierarchyView) as TA_HierarchyWindow;
        if (window != null)
            window.ClearItems();

        // Cleared before LoadScene, so the wait below ends only after this load reports back.
        m_isSceneLoaded = false;
		
		//暗處理
		if (CheckIsChessVenue() == true)
		{
			// Chess venues drop the skybox and clear the scene camera to black.
			RenderSettings.skybox = null;
			//準備透明化
			TA_EditorApplication.ActiveSceneCamera.backgroundColor = Color.black;
		}

		RenderSettings.fogDensity = m_vcd.FogDensity;

		progressBar.Value = 0;

		TA_AudioResourceManager.Instance.ReloadAudioList();

		
		if (!string.IsNullOrEmpty(TA_EditorApplication.CurrentVenueName))
		{
			// LoadScene hands the saved node to OnLoad, and m_isSceneLoaded is set once the graph
			// has been rebuilt.
			TA_ProjectManager.Instance.LoadScene(TA_EditorApplication.CurrentVenueName, m_id, OnLoad);
		}
		else
		{
			m_isSceneLoaded = true;
			Debug.LogError("TA_EditorApplication.CurrentVenueName is Empty.");
		}

		//開始載入之前設定
		SpawnSceneBackgound(m_vcd.GetSceneBgPrefabName());

		//拿到最後的loading百分比
		progressBar.Animate(50);
		// Progress animates toward 50 while the graph loads, is pinned at 50, and then animates to
		// 100 while waiting for the model manager to report ready.
		while (!m_isSceneLoaded)
			yield return null;

		progressBar.Value = 50;
		progressBar.Animate(100);
		//等ModelLoad完成
		yield return new WaitUntil(() => TA_ModelResourceManager.Instance.IsReady());
		
		//最後
		LoadingView.SetActive(false);
		// Venue settings and the SceneLoaded event come only after both waits, once the loading
		// view is already hidden.
		InitVenueSetting();
		progressBar.Value = 100;

		TA_ProgramView editPanel = TA_EditorApplication.GetWindow(EditorWindowType.ProgramView) as TA_ProgramView;
		if (editPanel != null)
			editPanel.Show(false);

		if(SceneLoaded != null)
			SceneLoaded(true);

		TA_EditorTopToolPanel.instance.SetLockGameObjectState(false);
		
		TA_FTEManager.Instance.CheckLoadGuidePanel(); 

		// loadGoalNotify limits the course key point notice to the first completed load of this
		// manager; later Init calls skip it.
		if(loadGoalNotify == false)
		{
			TA_EditorTopToolPanel.instance.ShowCourseKeyPointDialogNotify();
			loadGoalNotify = true;
		}

		// Chess setup runs last, after the scene graph has been rebuilt.
		if (CheckIsChessVenue() == true)
		{
			//加入棋盤物件
			TA_ChessSceneManager.Instance.InitChess();
		}
	}


	/// <summary>
	/// Polls once per frame until SpawnSceneBackgound has instantiated a background, and only then
	/// looks for the tagged objects.
	/// </summary>
	private IEnumerator AddSpecialGameMethod()
	{
		//調用比較晚
		while(!m_isBackgroundLoaded)
			yield return null;

		//場景專用物件
		GameObject Chache = GameObject.FindGameObjectWithTag("Chache");
		// Each tagged object that is found gets its behaviour through DemandComponent; the Chache
		// object is also initialized with InGameType.Chache.
		if(Chache != null)
			Chache.DemandComponent<DriverBehaviour>().Init (InGameType.Chache);
		
		// One frame passes between the two lookups.
		yield return null;
		GameObject Tadiao = GameObject.FindGameObjectWithTag("Tadiao");
		if(Tadiao != null)
			Tadiao.DemandComponent<TadiaoBehaviour>();
	}

	public bool CheckIsChessVenue()
	{
		if (CurrentVenue == TA_Venue.Chess)
			return true;

		return false;
	}

	#region CharpterPanel

	/// <summary>
	/// Scratch list in which OnLoad holds the root's children while they are destroyed.
	/// </summary>
	private List<GameObject> cachedList = new List<GameObject>();
	public List<GameObject> clonedGos = new List<GameObject>();

	private bool loadGoalNotify = false;
	/// <summary>
	/// Set in Start from the project's scene node under key "1".
	/// </summary>
	private TA_SceneNode curNode = null;

	#endregion
    #region TouchMethod

	private LayerMask i_Ani_Layer = 10;

    #endregion
}
