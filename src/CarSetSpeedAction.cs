/*
 * Turns visual-program blocks into calls on the car game manager singleton, CGameMgr.Instance. Two
 * blocks pass an editable percentage, as a fraction, to the speed-up or brake rate. The other two
 * switch the race state to normal or fast. Each call is made once, in OnEnter, after the base
 * entry logic has run.
 */
using ElraVex;
using EvraNor.VMAction;

public class CarSetSpeedAction : TA_ActionBase
{
    [Field("", "", "percent"), Limit(0f, 100f)]
    private float ratio = 20;
    public CarSetSpeedAction(string token, TA_Actor actor, string displayName) : base(token, actor, displayName)
    {
    }

    override protected void OnEnter()
    {
        base.OnEnter();
        // The field is a percentage limited to 0–100, so dividing by 100 gives 0–1; the default of
        // 20 becomes 0.2.
        CGameMgr.Instance.SetSpeedUpRate(ratio / 100);
    }

    override protected bool OnUpdate()
    {
        return base.OnUpdate();
    }
}

public class CarSetBrakeAction : TA_ActionBase
{
    [Field("", "", "percent"), Limit(0f, 100f)]
    private float ratio = 20;

    public CarSetBrakeAction(string token, TA_Actor actor, string displayName) : base(token, actor, displayName)
    {
    }

    override protected void OnEnter()
    {
        base.OnEnter();
        CGameMgr.Instance.SetBreakRate(ratio / 100);
    }
}

public class CarChangeToNormalLaneAction : TA_ActionBase
{
    public CarChangeToNormalLaneAction(string token, TA_Actor actor, string displayName) : base(token, actor, displayName) { }

    protected override void OnEnter()
    {
        base.OnEnter();
        CGameMgr.Instance.ChangeRace(EM_RaceState.emRS_Normal);
    }
}

public class CarChangeToPassLaneAction : TA_ActionBase
{
    public CarChangeToPassLaneAction(string token, TA_Actor actor, string displayName) : base(token, actor, displayName) { }

    protected override void OnEnter()
    {
        base.OnEnter();
        CGameMgr.Instance.ChangeRace(EM_RaceState.emRS_Fast);
    }
}
