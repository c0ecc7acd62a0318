namespace ElraVex
{
    /// <summary>
    /// The venues of the world map. The numbers are stored in scene data and compared with the
    /// courseID text of CourseList entries (CourseView: Physics = 1), so they must not move; the
    /// three venues with courses (Aquarium, Physics, Port) come first.
    /// </summary>
    public enum TA_Venue
    {
        Aquarium = 0,
        Physics = 1,
        Port = 2,
        Lab = 3,
        Microorganism = 4,
        Sandbox = 5,
        Chess = 6,
        Other = 7,
    }

    /// <summary>
    /// Where a scene object's resource comes from. The names are parsed back with Enum.Parse
    /// (resource data keeps them as text). Instance is the default of new metadata: an object
    /// rebuilt from its saved components only.
    /// </summary>
    public enum AssetType
    {
        Instance,
        Raw,
        Streaming,
        AudioClip,
    }

    public enum EventLogType
    {
        Event_Welcome,
        Event_VisitVenue,
        Event_Save,
        Event_AppUpdate,
        Event_Welcome_ITEC,
    }

    public enum LogState
    {
        Login,
        Logout,
    }

    /// <summary>
    /// Sent by name to the business server's login.
    /// </summary>
    public enum LogPlatform
    {
        windows,
    }

    /// <summary>
    /// The two mini-games a driver seat in the Port venue leads to.
    /// </summary>
    public enum InGameType
    {
        Chache,
        Tadiao,
    }

    /// <summary>
    /// Which block palette the program editor loads (ActionList.json, CarActionList.json,
    /// ChessActionList.json). Stored on TA_ProgramManager.currentAction.
    /// </summary>
    public enum actionListType
    {
        normal = 0,
        car = 1,
        chess = 2,
    }

    /// <summary>
    /// The board axis a chess block reads from the mouse position.
    /// </summary>
    public enum ChessPieceDir
    {
        Horizontal,
        Vertical,
    }

    public enum VideoType
    {
        Local,
        WebHttp,
    }

    /// <summary>
    /// Anchor layout of a guide step's hint box (FTEStepItem.Anchor, set in the inspector only).
    /// </summary>
    public enum AnchorType
    {
    }

    /// <summary>
    /// How TA_ExposeToEditor measures an object's bounds.
    /// </summary>
    public enum TA_BoundsType
    {
        Mesh,
    }

    /// <summary>
    /// What kind of resource a TA_ExposeToEditor object was made from.
    /// </summary>
    public enum TA_ResourceType
    {
        Model,
    }
}
