/*
 * Horizontal row that hosts the hero block and, when the current city has an active counselor, a
 * counselor block, both sharing one hint control. Each child's Changed event copies its send flag
 * into SendHero or SendCounselor. UpdateBonus then recomputes the capacity bonuses and march unit
 * limit from both flags and raises this row's Changed. Boost changes from the user manager trigger
 * the same recalculation, and Clean detaches every subscription before the base cleanup.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using UnityEngine;


public class WorldSendHeroesBlock : HorizontalLayout, IWorldSendHeroBlock
{
    private HintControl _hint;
    private WorldSendHumanBlock _hero;
    private WorldSendHumanBlock _counselor;

    public WorldSendHeroesBlock() : base(HorizontalAnchor.Center, path: "LayoutControl")
    {
    }

    public bool SendHero
    {
        get; set;
    }
    
    public bool SendCounselor
    {
        get; set;
    }
    
    public double WithoutCompetiotinCapacityBonus
    {
        get; private set;
    }
    
    public double CapacityBonus
    {
        get; private set;
    }

    public long MaxMarchUnits { get; private set; }

    /// <summary>
    /// True only when nobody is selected to go yet and at least one leader is free; for example a
    /// busy hero with a free counselor and no selection gives true.
    /// </summary>
    public bool HasAvailableLeader => (!_hero.HeroBusy || (_counselor != null && !_counselor.HeroBusy)) && (!SendHero && !SendCounselor);

    public event EmptyHandler Changed;

    protected override void CreateControls()
    {
        base.CreateControls();

        AddSpacing();

        // Detaches handlers from blocks of an earlier build so a rebuild leaves no stale
        // subscriptions on discarded children.
        if (_hero != null)
        {
            _hero.Changed -= SendHeroChanged;
        }

        if (_counselor != null)
        {
            _counselor.Changed -= SendCounselorChanged;
        }

        _hint = new HintControl(Instance, 50);
        _hero = IoCSetup.Resolve<WorldSendHeroBlock>(UserHeroDataProvider.Instance, _hint);
        _hero.Changed += SendHeroChanged;
        AddChild(_hero);

        if (CoreBase.Game.User.CurrentCity.ActiveCounselor != null)
        {
            _counselor = IoCSetup.Resolve<WorldSendCounselorBlock>(ActiveCounselorDataProvider.Instance, _hint);
            _counselor.Changed += SendCounselorChanged;
            // Labels are hidden on both blocks when two are shown, and since hint enablement
            // depends on DisableLabels, the hint state is refreshed afterwards.
            _counselor.DisableLabels = true;
            _hero.DisableLabels = true;
            _counselor.UpdateHintState();
            _hero.UpdateHintState();

            AddBetweenSpacing();

            AddChild(_counselor);
        }

        // Removing before adding keeps a single subscription even if CreateControls runs more than
        // once.
        CoreBase.Game.UserManager.BoostChanged -= BoostChangedHandler;
        CoreBase.Game.UserManager.BoostChanged += BoostChangedHandler;

        AddSpacing();
    }

    protected virtual void AddSpacing()
    {
        AddChild(new SpacingControl(16, 1));
    }

    protected virtual void AddBetweenSpacing()
    {
        AddChild(new SpacingControl(10, 1));
    }

    public override void Clean()
    {
        if (_hint != null)
        {
            _hint.Clean();
        }

        if (_hero != null)
        {
            _hero.Changed -= SendHeroChanged;
        }

        if (_counselor != null)
        {
            _counselor.Changed -= SendCounselorChanged;
        }

        CoreBase.Game.UserManager.BoostChanged -= BoostChangedHandler;

        base.Clean();
    }

    void SendHeroChanged()
    {
        SendHero = _hero.SendHero;
        UpdateBonus();
    }

    void SendCounselorChanged()
    {
        // The counselor block reuses the human block's SendHero flag for its own selection.
        SendCounselor = _counselor.SendHero;
        UpdateBonus();
    }

    private void BoostChangedHandler(UpdateTypes type, List<BoostType> data)
    {
        if(IsPanelCleaning)
        {
            return;
        }

        UpdateBonus();
    }

    private void UpdateBonus()
    {
        MarchType marchType = Data.Get<MarchType>("marchType");

        CapacityBonus = DataHelper.GetUnitsCapacityBonus(marchType, SendHero, SendCounselor, true);
        WithoutCompetiotinCapacityBonus = DataHelper.GetUnitsCapacityBonus(marchType, SendHero, SendCounselor, false);

        // Robber and Outpost marches take their limit from the assault party rules with the
        // panel's assault record; every other type uses the general march limit.
        switch (marchType)
        {
            case MarchType.Robber:
            case MarchType.Outpost:
                MaxMarchUnits = DataHelper.GetMaxAssaultParty(Data.Get<AssaultData>("assaultData"), marchType, SendHero, SendCounselor);
                break;
            default:
                MaxMarchUnits = DataHelper.GetMaxMarchUnits(marchType, SendHero, SendCounselor);
                break;
        }

        if (Changed != null)
        {
            Changed();
        }
    }
}
