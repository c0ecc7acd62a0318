// The racing game's enums. Table cells that name a member go through Enum.Parse, which also
// accepts a plain number, so rows may give the values that have no name here as numbers.

/// <summary>
/// AI vehicle kinds (AICarData.Type). CGameMgr draws the kind with Random.Range(0, 3), so the three
/// kinds are 0, 1 and 2; the third has no name in the code.
/// </summary>
public enum EM_AIType
{
    emAT_Moto = 0,
    emAT_Truck = 1,
    emAT_Max = 3,
}

/// <summary>
/// Block categories of the car-programming panel. (EM_BlocklyType)i is the index of the category
/// button and panel (arrays of 5), so the five categories are 0..4; the two that the code never
/// names are 3 and 4. A block's type is one of these values; a drop area's [EnumFlags] field holds
/// the mask set in the inspector (bit i for type i) in which CheckBlockly looks the type up.
/// </summary>
public enum EM_BlocklyType
{
    emBT_Condition = 0,
    emBT_Var = 1,
    emBT_Judge = 2,
    emBT_Max = 5,
}

/// <summary>
/// Slots of a block that another block can be dropped into. A Control block's two nested slots are
/// 1 and 2 (list index value - 1); a Var/Judge block's slots start at 3 (list index value - 3).
/// </summary>
public enum EM_EventAreaType
{
    emEAT_Base = 0,
    emEAT_VJ01 = 3,
    emEAT_VJ02 = 4,
    emEAT_Max = 5,
}

public enum EM_FailType
{
    emFT_Collider,
    emFT_RedLight,
    emFT_Max,
}

/// <summary>
/// Rows of TBL/Global; the value indexes CTBLInfo.arrGlobal (14 entries).
/// </summary>
public enum EM_Global
{
    emG_TotalRaceDis = 0,
    emG_TrafficDis = 1,
    emG_AICarDis = 2,
    emG_AccelerationSpeedup = 3,
    emG_AccelerationBreakSlow = 4,
    emG_AccelerationBreakFast = 5,
    emG_GameNewsTime = 6,
    emG_MatchNewTime = 7,
}

/// <summary>
/// Member grades come from TBL/Grade (emType column, 0 and up); emG_Max means none chosen.
/// </summary>
public enum EM_Grade
{
    emG_Max = 32,
}

public enum EM_Language
{
    emL_Chinese,
    emL_English,
}

/// <summary>
/// Garage tabs; emOT_Max shows none.
/// </summary>
public enum EM_OptionType
{
    emOT_View,
    emOT_Change,
    emOT_Code,
    emOT_QA,
    emOT_Max,
}

/// <summary>
/// Car parts: chassis, tyres, body, engine, turbine, transmission.
/// </summary>
public enum EM_PartDetail
{
    emPD_Dipan,
    emPD_Luntai,
    emPD_Cheti,
    emPD_Engine,
    emPD_Turbine,
    emPD_Transmission,
}

/// <summary>
/// Provinces come from TBL/Province (ProvinceType column, 0..33 for the 34 province-level
/// regions); emP_Max means none chosen.
/// </summary>
public enum EM_Province
{
    emP_Max = 34,
}

/// <summary>
/// Lanes: 0 is the normal lane, 1 the fast lane.
/// </summary>
public enum EM_RaceState
{
    emRS_Normal = 0,
    emRS_Fast = 1,
}

/// <summary>
/// Same numbers as the server's sex field: 0 female, 1 male.
/// </summary>
public enum EM_Sexual
{
    emS_Female = 0,
    emS_Male = 1,
}

/// <summary>
/// Screens of UIMgr.arrUIRoot (7 slots); slots 5 and 6 hold the failure and success screens,
/// which have no name here.
/// </summary>
public enum EM_UINode
{
    emUI_MainMenu = 0,
    emUI_GameInfo = 1,
    emUI_ResultInfo = 2,
    emUI_GradeMenu = 3,
    emUI_UserInfo = 4,
}
