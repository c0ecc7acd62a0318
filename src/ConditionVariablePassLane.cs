/*
 * Supplies a true/false condition; each GetCompareResult call asks
 * CGameMgr.Instance.GetInFastRace(), and OnEnter announces the value once through
 * onChangeConditionValue.
 */
using EvraNor;
using EvraNor.VMAction;

/// <summary>
/// 小车是否处于快车道
/// </summary>

public class ConditionVariablePassLane : ConditionVariableActionBase
{
    public ConditionVariablePassLane(string token, Actor owner, string displayName) : base(token, owner, displayName)
    {

    
    }

    protected override void OnEnter()
    {
        onChangeConditionValue();
    }


    public override bool GetCompareResult()
    {
        return CGameMgr.Instance.GetInFastRace();
    }


}
