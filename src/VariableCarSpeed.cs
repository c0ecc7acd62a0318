/*
 * Reports CGameMgr.Instance.GetCurSpeed() multiplied by 3.6 as a string, refreshed on entry and on
 * each update; for example, a speed of 10 reads as 36.
 */
using EvraNor;
using EvraNor.VMAction;

/// <summary>
/// 获取小车当前速度
/// </summary>

public class VariableCarSpeed : VariableActionBase
{
    public VariableCarSpeed(string token, Actor actor, string displayName) : base(token, actor, displayName)
    {

    }

    protected override bool OnUpdate()
    {
        onChangeValue();
        return false;
    }

    protected override void OnEnter()
    {
        onChangeValue();
    }


    public override string GetVariableValue()
    {
        return (CGameMgr.Instance.GetCurSpeed() * 3.6f).ToString();
    }
}
