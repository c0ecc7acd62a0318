/*
 * Supplies a true/false condition; GetCompareResult reads CGameMgr.Instance.IsRedLight() each
 * time, and OnEnter announces the value once.
 */
using EvraNor;
using EvraNor.VMAction;

/// <summary>
/// 小车是否处于红灯
/// </summary>

public class ConditionVariableRedLight : ConditionVariableActionBase
{
    public ConditionVariableRedLight(string token, Actor owner, string displayName) : base(token, owner, displayName)
    {
    }

    protected override void OnEnter()
    {
        onChangeConditionValue();
    }

    public override bool GetCompareResult()
    {
        return CGameMgr.Instance.IsRedLight();
    }
}
