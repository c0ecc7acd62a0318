/*
 * Reports the car's distance to the next traffic light as a string, read from CGameMgr.Instance on
 * entry and on every update.
 */
using EvraNor;
using EvraNor.VMAction;

/// <summary>
/// 获取小车距离下一个红绿灯的距离
/// </summary>

public class VariableCarLightDis : VariableActionBase
{
    public VariableCarLightDis(string token, Actor actor, string displayName) : base(token, actor, displayName)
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
        if (CGameMgr.Instance.GetNextTrafficLightDis() == -1)
        {
            value = float.MaxValue;
        }
        else
        {
            value = CGameMgr.Instance.GetNextTrafficLightDis();
        }

        return value.ToString();
    }
}
