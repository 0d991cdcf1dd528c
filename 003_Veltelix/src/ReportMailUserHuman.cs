/*
 * Hero panel for a given human data provider; a party passed to the constructor overrides the base
 * party, and InitHuman does nothing, so the Human set in the constructor is used.
 */
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ReportMailUserHuman : ReportMailUserHero
{
    #region Constructor
    private readonly BattlePartyData _partyData;

    public ReportMailUserHuman(HumanDataProvider human, bool attacker, bool victory, 
        bool reinforce = false, BattlePartyData  partyData = null, string prefabName = "UserHero")
    : base(attacker, victory, reinforce, prefabName)
    {
        _partyData = partyData;
        Human = human;
    }

  #endregion

  #region Helpers

    protected override void InitHuman()
    {

    }

    protected override BattlePartyData  Party
    {
        // Falls back to the base party when no party was passed.
        get { return _partyData ?? base.Party; }
    }

    #endregion
}
