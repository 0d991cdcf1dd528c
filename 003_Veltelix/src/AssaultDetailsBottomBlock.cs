/*
 * Bottom part of an assault details view. It shows how many marches have joined against the
 * per-assault limit and whether the user can join, with the reason if not, and Click opens the
 * send panel. CreateControls subscribes to assault, hero, fantom and counselor events, and Clean
 * removes the same five handlers. Each event ends in UpdatedData, which recomputes the join state
 * and the counter. AssaultPartyAddHandler and AssaultUpdateHandler keep _partysList in step with
 * the rally, and Click passes that list to the send panel.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Counselor;
using Braredex.Vikings.Server.API.Dictionary;

public class AssaultDetailsBottomBlock : DynamicControl
{
    protected AssaultData _assaultData;
    protected int _assaultMaxMarches;

    private readonly Property<bool> _privateCanJoinProperty = new Property<bool>();
    private readonly Property<string> _privateUsersCountProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    protected List<AssaultPartyData> _partysList = new List<AssaultPartyData>();

    public AssaultDetailsBottomBlock(AssaultData assaultData) : base("Assault/AssaultDetailsBottomBlock")
    {
        _assaultData = assaultData;
        // The per-assault march limit comes from the common constants and is read once per block.
        _assaultMaxMarches = (int)(CoreBase.Game.Dictionary.Commons[CommonConstants.MaxMarchesPerAssault].Value);
    }

    public Property<bool> CanJoinProperty
    {
        get { return _privateCanJoinProperty; }
    }

    public bool CanJoin
    {
        get { return CanJoinProperty.GetValue(); }
        set { CanJoinProperty.SetValue(value); }
    }

    public Property<string> UsersCountProperty
    {
        get { return _privateUsersCountProperty; }
    }

    public string UsersCount
    {
        get { return UsersCountProperty.GetValue(); }
        set { UsersCountProperty.SetValue(value); }
    }

    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    /// <summary>
    /// Colour tags for the counter: red once the limit is reached, the default tone below it.
    /// </summary>
    protected virtual string MaxUsersColor { get { return "[E00009]"; } }
    protected virtual string DefaultColor { get { return "[FFFAAD]"; } }

    public void Click()
    {
        // Checks run in order and the first failure stops the click: march slot, available units,
        // free unit capacity, destination location, low level for non-wonder targets, then a
        // non-empty party list.
        if (!MarchManager.CanSendMarch(CoreBase.Game.User.CurrentCityId)) return;

        if (!DataHelper.HasUnits(MarchType.Attack))
        {
            PanelManager.OpenAlertDialog(Language.Common.Capture, Language.Message.NoAvailableForces, PanelManager.Back, Language.Common.Close);
            return;
        }

        // Capacity is counted in units. Zero or less shows the warning with that number.
        var availableMarches = _assaultData.MaxUnits - _assaultData.CurrentUnits;

        if (availableMarches <= 0)
        {
            PanelManager.OpenWarningDialog(string.Format(Language.Message.Warnings[74], availableMarches));
            return;
        }

        if (_assaultData.UserDestination.Location == null)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[15], PanelManager.Back, Language.Common.Close);
            return;
        }

		// Non-wonder targets of level 5 or lower open the low-level dialog instead of the send
		// panel.
		if (_assaultData.UserDestination.Location.IsWonder == false)
		if (CheckPlayerLessThanLevelSix())
			return;
		
        var data = new PanelData();
        data.CityId = CoreBase.Game.User.CurrentCityId;
        data.WorldLocation = new WorldLocationData(_assaultData.UserCreator.Location.Point, _assaultData.UserCreator.Location);
        data.Set("marchType", MarchType.JoinToAssault);
        data.Set("assaultData", _assaultData);
        data.Set("startTime", _assaultData.TimeId);

        // With no known parties, the send panel is not opened and nothing is shown.
        if (_partysList.Count == 0) return;
        data.Set("partyList", _partysList);

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<WorldSendAssaultPanel>(), data);
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.AssaultManager.AssaultPartyAdd -= AssaultPartyAddHandler;
        CoreBase.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
        CoreBase.Game.HeroManager.HeroChanged -= HeroChangedHandler;
        CoreBase.Game.HeroManager.FantomChanged -= FantomChangedHandler;
        CoreBase.Game.CounselorManager.ActiveCounselorStateChanged -= ActiveCounselorStateChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Game.AssaultManager.AssaultPartyAdd += AssaultPartyAddHandler;
        CoreBase.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
        CoreBase.Game.HeroManager.HeroChanged += HeroChangedHandler;
        CoreBase.Game.HeroManager.FantomChanged += FantomChangedHandler;
        CoreBase.Game.CounselorManager.ActiveCounselorStateChanged += ActiveCounselorStateChangedHandler;

        UpdatedData();
    }

    protected void UpdatedData()
    {
        UpdateButton();
        // Example: 3 of 5 marches gives "[FFFAAD]3/5[-]", and at 5 of 5 the red tag is used; the
        // trailing [-] closes the colour.
        var color = _assaultData.CurrentMarches < _assaultMaxMarches ? DefaultColor : MaxUsersColor;
        UsersCount = string.Format("{0}{1}/{2}[-]", color, _assaultData.CurrentMarches, _assaultMaxMarches);
    }

    private void AssaultPartyAddHandler(List<AssaultPartyData> list)
    {
        if (_assaultData == null) return;

        // Only the first entry's assault id is checked against this assault.
        if (list.Count > 0 && list[0].AssauiltId != _assaultData.Id) return;

        // A single entry updates the list step by step. It is ignored once the assault is past
        // Announced and parties are already known; Forward appends it and Reinitialize replaces
        // the list with it. Any other count, including an empty list, replaces the whole list.
        if (list.Count == 1)
        {
            if (_assaultData.Status != AssaultStatus.Announced) if (_partysList.Count != 0) return;
            if (list[0].MarchDirection == MarchDirection.Forward)
            {
                _partysList.Add(list[0]);
            }
            if (list[0].MarchDirection == MarchDirection.Reinitialize)
            {
                _partysList = list;
            }
        }
        else
        {
            _partysList = list;
        }

        UpdatedData();
    }

    private void AssaultUpdateHandler(AssaultData v)
    {
        // The parties of the update's removed users have left the rally, as in the details' list.
        if (v.Id == _assaultData.Id && v.RemoveUsersId != null)
            _partysList.RemoveAll(party => v.RemoveUsersId.Contains(party.Id));
        UpdatedData();
    }

    /// <summary>
    /// Hero, fantom and counselor changes can change the hero check in UpdateButton, so each one
    /// recomputes the state.
    /// </summary>
    private void HeroChangedHandler(int v)
    {
        UpdatedData();
    }

    private void FantomChangedHandler()
    {
        UpdatedData();
    }

    private void ActiveCounselorStateChangedHandler(CounselorStateType state)
    {
        UpdatedData();
    }

    /// <summary>
    /// The checks run in a fixed order and the first one that fails decides Description, so a
    /// started assault is reported before a full one. A null party list disables joining without
    /// changing Description.
    /// </summary>
    private void UpdateButton()
    {
        if (_partysList == null)
        {
            CanJoin = false;
            return;
        }

        CanJoin = _assaultData.Status != AssaultStatus.Started;

        if (!CanJoin)
        {
            Description = Language.OnslaughtMoreDetailed_Dialog.Onslaught_Begun;
            return;
        }

        CanJoin = _assaultData.CurrentMarches < _assaultMaxMarches;

        if (!CanJoin)
        {
            Description = Language.OnslaughtMoreDetailed_Dialog.MaximumNumberOfTroopsInOnslaught;
            return;
        }

        CanJoin = DataHelper.CanAddUserToAssault(_partysList);

        if (!CanJoin)
        {
            Description = Language.OnslaughtMoreDetailed_Dialog.AllYourMarchesParticipatingInOnslaught;
            return;
        }

        // Joining needs a free hero, an available fantom, or an active counselor that is free.
        CanJoin = CoreBase.Game.User.CurrentCity.Hero.State == HeroStateType.Free ||
                  CoreBase.Game.User.CurrentCity.Hero.FantomAvailable() ||
                  CoreBase.Game.User.CurrentCity.ActiveCounselor != null && CoreBase.Game.User.CurrentCity.ActiveCounselorState == CounselorStateType.Free;

        if (!CanJoin)
        {
            Description = Language.OnslaughtMoreDetailed_Dialog.HeroAndShamanOnOtherMarches;
            return;
        }

        // Only users in the creator's kingdom may join.
        CanJoin = _assaultData.UserCreator.Location.KingdomId == CoreBase.Game.User.CurrentCity.KingdomId;

        if (!CanJoin)
        {
            Description = Language.KingdomsWar.YouCannotJoinOnslaughtInAnotherKingdom;
            return;
        }

        Description = Language.OnslaughtMoreDetailed_Dialog.YouCanParticipateInOnslaught;
    }

    /// <summary>
    /// Returns true after showing the low-level dialog when the destination's level is 5 or lower;
    /// levels above 5 return false.
    /// </summary>
    private bool CheckPlayerLessThanLevelSix()
    {
        if (_assaultData.UserDestination.Location.Level > 5)
            return false;

        PanelManager.ShowPlayerLessThanLevelSixDialog(this, new WorldLocationData(_assaultData.UserCreator.Location.Point, _assaultData.UserCreator.Location), MarchType.AssaultReinforcement, _assaultData);
        return true;
    }

}
