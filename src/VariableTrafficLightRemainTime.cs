/*
 * Reports the red light's remaining time as a string, read from CGameMgr.Instance on entry and on
 * every update.
 */
using EvraNor;
using EvraNor.VMAction;

/// <summary>
/// 获取红灯剩余时间
/// </summary>

public class VariableTrafficLightRemainTime : VariableActionBase
{
    public VariableTrafficLightRemainTime(string token, Actor actor, string displayName) : base(token, actor, displayName)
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
        // A result of -1 becomes float.MaxValue, so a test that the remaining time is below some
        // threshold does not pass; any other result is read again and returned.
        if (CGameMgr.Instance.GetRedLightLefttime() == -1)
        {
            value = float.MaxValue;
        }
        else
        {
            value = CGameMgr.Instance.GetRedLightLefttime();
        }

        return value.ToString();
    }
}
