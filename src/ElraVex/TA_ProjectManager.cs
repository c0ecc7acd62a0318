/*
 * Holds the open project and the application-wide project flow. Awake creates an empty project
 * covering seven venues and reads the server URL. Open, new, save and save-as all go through file
 * dialogs shown in the modal window; their callbacks (OnOpen, OnCreate) replace or relocate
 * currentProject and set TA_EditorApplication.CurrentLoadedProjectPath, and that path decides
 * whether Save writes in place or asks for a location. A per-user recent-projects list is kept as
 * JSON, and its path is set only once login data is assigned. The rest maps venue enums to names
 * and reads or creates venue config data inside the current project.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using ElraVex;
using ElraVex.UI;
using UnityEngine.Networking;
using System.Text;
using System.Net;

namespace ElraVex
{
    /// <summary>
    /// Signature for LoadProjectEvent, which fires after a project is opened or newly created.
    /// </summary>
    public delegate void TA_EditorEvent();
}

public class TA_ProjectManager : TA_MonoBehaviourSingleton<TA_ProjectManager>
{
    #region New Data Framework

    public const string SandboxSceneName = "MainCity";
    public const string Boot = "Boot";
    public const string Workspace = "WorkSpace";
    public const string WorldMap = "WorldMap";
	public const string CourseList = "CourseList";
    public const string AquariumVenueName = "Aquarium";
    public const string LabVenueName = "DIY";
    public const string SandboxVenueName = "Sandbox";
    public const string MicroorganismVenueName = "Microorganism";
    public const string PhysicsVenueName = "Physics";
    public const string PortVenueName = "Port";
    public const string ChessVenueName = "Chess";
    public const string ITEC = "ITEC";
    public const string ChaChe = "ChaChe";
    public const string TaDiao = "TaDiao";
    public const string TemplateProjectName = "project_template";

    public TA_FileDialog DialogPrefab;

    public SaveDialog saveDialogPrefab;

    public TA_ProjectItem currentProject;

    private TA_VenueConfig m_sceneConfig;

    /// <summary>
    /// Upper bound on saved recent entries, applied when the list is written.
    /// </summary>
    private const int MAX_RECENT_ITEMS = 8;

    private List<TA_RecentOpenedProjectItem> m_recentProjectList = new List<TA_RecentOpenedProjectItem>();

    /// <summary>
    /// Remains unset until CurLoginData receives non-null login data.
    /// </summary>
    private string m_recentProjectFilePath;

	public LogState curLogState = LogState.Logout;

	private CheckLoginJsonClass curLoginData;

	public CookieContainer curCookieContainer;

	[HideInInspector]
	public Dictionary<string, string> cookies = new Dictionary<string, string>();

	[Header("是否需要必须登陆的版本？")]
	public bool needLogin = true;

	private string personal_folder = "_personal";

	[HideInInspector]
	public bool showedUpdateDialog;

    public static event TA_EditorEvent LoadProjectEvent;

    public override bool CustomDontDestroyOnLoad
    {
        get { return true; }
    }

	public CheckLoginJsonClass CurLoginData
	{
		get
		{
			return curLoginData;
		}
		set
		{
			curLoginData = value;
			if(curLoginData != null)
			{
				// Gives persistentDataPath/<user id>/recentopen; assigning null keeps the previous
				// path.
				m_recentProjectFilePath = Path.Combine(Application.persistentDataPath + "/" + curLoginData.data.id, "recentopen");
			}
		}
	}

    public void OpenLoadPanel()
    {
        OpenLoadPanel(null, TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_OPEN_PRODUCT"),
            false, false, "proj.taproj", OnOpen);           
    }

    /// <summary>
    /// openDirectory is inverted into IsFileBrowser, so passing true browses folders. The chosen
    /// path and name go to onOpenCallback.
    /// </summary>
    public void OpenLoadPanel(string[] filePatten, string title, bool isSave, bool openDirectory,string searchFile, Callback<string, string> onOpenCallback, Callback onCancelCallback = null)
    {
        // The dialog prefab is loaded from Resources the first time it is needed and reused after
        // that.
        if (DialogPrefab == null)
        {
            GameObject go = (GameObject)Resources.Load("LoadFileDialog");
            DialogPrefab = go.GetComponent<TA_FileDialog>();
        }
        TA_FileDialog fd = Instantiate(DialogPrefab);
        fd.IsFileBrowser = !openDirectory;
        fd.FilePatterns = filePatten;
        fd.IsSave = isSave;
        fd.searchFile = searchFile;
        fd.SetDirectory(string.Empty);

        fd.AddOnSaveListener(onOpenCallback);
        fd.AddOnCancelListener(onCancelCallback);

        TA_ModalWindow.SetContent(fd.gameObject);
        TA_ModalWindow.SetTitle(title);

        TA_ModalWindow.Show();
    }

    public void SetSceneNode(string name,string id, TA_SceneNode node)
    {
        currentProject.SetSceneNode(name,id, node);
    }

    public void SaveScene(string name, string id, TA_SceneNode node)
    {
        SetSceneNode(name,id, node);
        Save(false);
    }

    public void SaveSceneAs(string name, string id, TA_SceneNode node)
    {
        SetSceneNode(name,id,node);
        SaveAs();
    }

    /// <summary>
    /// When no project is loaded, the action is never invoked.
    /// </summary>
    public void LoadScene(string name,string id, Action<TA_SceneNode> action)
    {
        if (currentProject != null)
        {
            TA_SceneNode node = currentProject.GetSceneNode(name,id);
            action(node);
        }
    }

    public void OnOpen(string path, string fileName)
    {
        TA_ProjectItem loadedProjectItem = null;
        try
        {
            // This first load only checks that the file can be read. On an exception or a null
            // result, the error is logged and the current project is left unchanged.
            loadedProjectItem = TA_ProjectItem.LoadFromFile(path);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            loadedProjectItem = null;
        }

        if (loadedProjectItem == null)
        {
            Debug.LogError("Can't Open Project : " + path);
            return;
        }

        // The project that is kept comes from a second load of the same path.
        currentProject = TA_ProjectItem.LoadFromFile(path);
        currentProject.ProjectPath = path;
        TA_EditorApplication.CurrentLoadedProjectPath = path;
        TA_WorldMapMenuUIManager.Instance.HideRecentProjectWnd();

        if (LoadProjectEvent != null)
        {
            LoadProjectEvent();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        currentProject = new TA_ProjectItem(
            new string[] {
                SandboxVenueName,
                LabVenueName,
                AquariumVenueName,
                MicroorganismVenueName,
                PhysicsVenueName,
                PortVenueName,
                ChessVenueName
            });

        // ReadHttpPath runs before the logger is turned off, so its URL message still gets logged.
        Application.targetFrameRate = 30;
        ReadHttpPath();
        UnityEngine.Debug.logger.logEnabled = false;
    }

    /// <summary>
    /// Returns null when no recent file exists yet. Otherwise the list is trimmed of entries whose
    /// folders are gone, then sorted.
    /// </summary>
    public List<TA_RecentOpenedProjectItem> LoadRecentOpenedProject()
    {
        if (!File.Exists(m_recentProjectFilePath))
        {
            return null;
        }

        m_recentProjectList = JsonConvert.DeserializeObject<List<TA_RecentOpenedProjectItem>>(File.ReadAllText(m_recentProjectFilePath));
        CleanRecentProjectList();
        m_recentProjectList.Sort();

        return m_recentProjectList;
    }

    void CleanRecentProjectList()
    {
        if (m_recentProjectList == null)
        {
            return;
        }

        m_recentProjectList.RemoveAll(ProjectPathNotExist);
    }

    bool ProjectPathNotExist(TA_RecentOpenedProjectItem it)
    {
        // Null entries are kept; only entries whose project directory is missing are removed.
        if (it != null && ! Directory.Exists(it.ProjectPath))
        {
            return true;
        }
        return false;
    }

    public List<EventLog> GetEventLogs()
    {
        if (currentProject != null)
        {
            return currentProject.EventLogs;
        }
        return null;
    }

    public bool FinishCurrentFTE
    {
        get
        {
            return currentProject != null && currentProject.FinishedFTE;
        }
        set
        {
            if (currentProject != null)
            {
                currentProject.FinishedFTE = value;
            }
        }
    }

    public void UpdateRecentOpenedProject(TA_ProjectItem pi)
    {
        // Entries are matched by ProjectPath, so saving the same project again refreshes its time
        // instead of adding a duplicate.
        TA_RecentOpenedProjectItem findItem = m_recentProjectList.Find(x =>
        {
            return x.ProjectPath == pi.ProjectPath;
        });

        if (findItem == null)
        {
            findItem = new TA_RecentOpenedProjectItem(pi);
            m_recentProjectList.Add(findItem);
        }
        // FileTime is a 64-bit count of 100-nanosecond ticks, so a later save always gets a larger
        // value.
        findItem.SavedTime = DateTime.Now.ToFileTime();
        SaveRecentOpenedPorject();
    }

    public void SaveRecentOpenedPorject()
    {
        if (m_recentProjectList == null)
        {
            return;
        }

        CleanRecentProjectList();
        m_recentProjectList.Sort();
        // Sorted newest first, so the entries after the first MAX_RECENT_ITEMS are the oldest.
        if (m_recentProjectList.Count > MAX_RECENT_ITEMS)
        {
            m_recentProjectList.RemoveRange(MAX_RECENT_ITEMS, m_recentProjectList.Count - MAX_RECENT_ITEMS);
        }

        string content = JsonConvert.SerializeObject(m_recentProjectList, Formatting.Indented, TA_Serialization.ConverterSettings);
        // The user's folder does not exist yet when only the personal project was ever saved.
        Directory.CreateDirectory(Path.GetDirectoryName(m_recentProjectFilePath));
        File.WriteAllText(m_recentProjectFilePath, content);
    }

    public void LoadNewProject(Action callback = null)
    {
        // Clearing the loaded path makes IsNewProject return true, so the next Save asks for a
        // location instead of writing in place.
        TA_EditorApplication.CurrentLoadedProjectPath = string.Empty;

        currentProject = null;
        currentProject = new TA_ProjectItem(
            new string[] {
                SandboxVenueName,
                LabVenueName,
                AquariumVenueName,
                MicroorganismVenueName,
                PhysicsVenueName,
                PortVenueName,
                ChessVenueName
            });

        FinishCurrentFTE = false;
        TA_WorldMapMenuUIManager.Instance.HideRecentProjectWnd();

        // The callback runs before LoadProjectEvent, so listeners see any project the callback
        // created, such as the personal project from PersonalLoadProject.
        if (callback != null)
        {
            callback();
        }

        if (LoadProjectEvent != null)
        {
            LoadProjectEvent();
        }
    }

    public bool IsNewProject()
    {
        return string.IsNullOrEmpty(TA_EditorApplication.CurrentLoadedProjectPath);
    }

    public void GotoWorldMap()
    {
        FadeTransition.instance.transitionScene(WorldMap, 0.5f, 0.5f);
    }

    public string GetVenueNameByType(TA_Venue venue)
    {
        // Aquarium is also the result for TA_Venue.Other and for any value without a case.
        string venueName = AquariumVenueName;
        switch (venue)
        {
            case TA_Venue.Aquarium:
                {
                    venueName = AquariumVenueName;
                    break;
                }
            case TA_Venue.Lab:
                {
                    venueName = LabVenueName;
                    break;
                }
            case TA_Venue.Sandbox:
                {
                    venueName = SandboxVenueName;
                    break;
                }
            case TA_Venue.Microorganism:
                {
                    venueName = MicroorganismVenueName;
                    break;
                }
            case TA_Venue.Physics:
                {
                    venueName = PhysicsVenueName;
                    break;
                }
            case TA_Venue.Port:
                {
                    venueName = PortVenueName;
                    break;
                }
            case TA_Venue.Chess:
                {
                    venueName = ChessVenueName;
                    break;
                }
            default:
                break;
        }

        return venueName;
    }

    /// <summary>
    /// Any unknown name gives TA_Venue.Other.
    /// </summary>
    public TA_Venue GetVenueTypeByName(string name)
    {
        if (string.Equals(name, AquariumVenueName))
        {
            return TA_Venue.Aquarium;
        }
        else if (string.Equals(name, LabVenueName))
        {
            return TA_Venue.Lab;
        }
        else if (string.Equals(name, MicroorganismVenueName))
        {
            return TA_Venue.Microorganism;
        }
        else if (string.Equals(name, PhysicsVenueName))
        {
            return TA_Venue.Physics;
        }
        else if (string.Equals(name, PortVenueName))
        {
            return TA_Venue.Port;
        }
        else if (string.Equals(name, ChessVenueName))
        {
            return TA_Venue.Chess;
        }
        else if (string.Equals(name, SandboxVenueName))
        {
            return TA_Venue.Sandbox;
        }

        return TA_Venue.Other;
    }

    /// <summary>
    /// Always asks for a location; OnCreate then writes there and switches the loaded path to it.
    /// </summary>
    public void SaveAs()
    {
        ShowFileDialog();
    }

    public void Save(bool forceSave = false)
    {
        if (string.IsNullOrEmpty(TA_EditorApplication.CurrentLoadedProjectPath))
        {
            ShowSaveDialog();
            return;
        }

        // The project is saved in place, then its recent entry is stamped and the list is written
        // out.
        currentProject.Save();
        UpdateRecentOpenedProject(currentProject);
    }

    public void AddEventLog(EventLog log)
    {
        if (currentProject != null && log != null)
        {
            currentProject.AddEventLog(log);
        }
    }

    /// <summary>
    /// Reuses DialogPrefab as it stands; this path does not load it from Resources.
    /// </summary>
    void ShowFileDialog()
    {
        TA_FileDialog fd = Instantiate(DialogPrefab);
        fd.IsFileBrowser = false;
        fd.IsSave = true;
        fd.FilePatterns = null;
        fd.searchFile = "proj.taproj";
        fd.SetDirectory(string.Empty);

        fd.AddOnSaveListener(OnCreate);
        fd.ChangePlaceholder(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_OPEN_WORLD_PLACEHOLDER"));

        TA_ModalWindow.SetContent(fd.gameObject);
        TA_ModalWindow.SetTitle(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_SAVE"));

        TA_ModalWindow.Show();
    }

    void ShowSaveDialog()
    {
        SaveDialog fd = Instantiate(saveDialogPrefab);
        fd.AddOnSaveListener(OnCreate);

        TA_ModalWindow.SetContent(fd.gameObject);
        TA_ModalWindow.SetTitle(TA_MonoBehaviourSingleton<TA_LocalizationManager>.Instance.GetString("KEY_SAVE"));

        TA_ModalWindow.Show();
    }

    /// <summary>
    /// Create writes the project; the loaded path is then set so later Save calls write in place,
    /// and undo history is cleared because it refers to the earlier state.
    /// </summary>
    public void OnCreate(string path, string fileName)
    {
        currentProject.Create(path, fileName);
        TA_EditorApplication.CurrentLoadedProjectPath = currentProject.ProjectPath;
        TA_EditorUndo.Purge();
    }

    public TA_VenueConfigData GetCurrentVenueConfigData(TA_Venue venue, string id)
    {
        if (currentProject != null)
        {
            string venueName = GetVenueNameByType(venue);
            Dictionary<string, TA_VenueConfigData> configData = currentProject.GetConfigData(venueName);
            TA_VenueConfigData data = null;
            // Config for a venue id is created on first request from that venue's background item.
            // It is stored in the project's dictionary, so later calls return the same object.
            if (!configData.TryGetValue(id, out data))
            {
                TA_VenueSceneBgItem bgItem = TA_MonoBehaviourSingleton<TA_VenueConfig>.Instance.GetVenueSceneBgItemById(venue, id);
                data = new TA_VenueConfigData(venueName, bgItem);
                configData.Add(id, data);
            }

            return data;
        }
        return null;
    }

    public void PersonalLoadProject() {
		int userId = TA_ProjectManager.Instance.CurLoginData.data.id;
		// The personal project is the folder persistentDataPath/<user id>_personal, so user 42
		// gives ".../42_personal". If it is missing, a new project is created there; otherwise it
		// is opened.
		if (!Directory.Exists (System.IO.Path.Combine (Application.persistentDataPath, userId.ToString () + personal_folder))) {
			TA_ProjectManager.Instance.LoadNewProject (()=>{
				TA_ProjectManager.Instance.OnCreate (System.IO.Path.Combine (Application.persistentDataPath, userId.ToString () + personal_folder), userId.ToString () + personal_folder);
			});
		} else {
			TA_ProjectManager.Instance.OnOpen (System.IO.Path.Combine (Application.persistentDataPath, userId.ToString () + personal_folder), userId.ToString () + personal_folder);
		}
		if (!TA_EditorApplication.DidCreatedRecentProjectWindow) {
			TA_WorldMapMenuUIManager.Instance.ShowBannerNewsState ();
		}
	}

	void ReadHttpPath()
	{
		string path = Path.Combine(Application.streamingAssetsPath, "httpUrl.path");
		string[] paths = File.ReadAllLines(path);
		string curPath = paths[int.Parse(paths[0])];
		if(string.IsNullOrEmpty(curPath))return;
		BusinessAPI.BASE_HOME = curPath;
		Debug.Log("Current URL Is:" + curPath);
	}
    #endregion //New Data Framework
}
