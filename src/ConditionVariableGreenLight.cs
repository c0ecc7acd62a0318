/*
 * Supplies a true/false condition to the visual program; GetCompareResult reads
 * CGameMgr.Instance.IsGreenLight() on each call, and the value is announced once on entry.
 */
using EvraNor;
using EvraNor.VMAction;

/// <summary>
/// 小车是否处于绿灯
/// </summary>

public class ConditionVariableGreenLight : ConditionVariableActionBase
{
    public ConditionVariableGreenLight(string token, Actor owner, string displayName) : base(token, owner, displayName)
    {
    }

    protected override void OnEnter()
    {
        onChangeConditionValue();
    }


    public override bool GetCompareResult()
    {
        return CGameMgr.Instance.IsGreenLight();
    }

}
