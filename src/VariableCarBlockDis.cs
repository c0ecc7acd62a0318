/*
 * Reports the car's distance to the nearest obstacle as a string, read from CGameMgr.Instance on
 * entry and on every update.
 */
using EvraNor;
using EvraNor.VMAction;

/// <summary>
/// 获取小车距离前方最近的障碍物NPC的距离
/// </summary>

public class VariableCarBlockDis : VariableActionBase
{
    public VariableCarBlockDis(string token, Actor actor, string displayName) : base(token, actor, displayName)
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
        float value = 0;
        // A result of -1 is reported as float.MaxValue, so a below-threshold test on it does not
        // pass; any other result is read again and returned.
        if (CGameMgr.Instance.GetNearestNpcDis() == -1)
        {
            value = float.MaxValue;
        }
        else
        {
            value = CGameMgr.Instance.GetNearestNpcDis();
        }

        return value.ToString();
    }
}
