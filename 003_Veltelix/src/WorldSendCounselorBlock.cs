/*
 * Counselor variant of the human send block that also reports the player as busy while they take
 * part in the current assault.
 */
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WorldSendCounselorBlock : WorldSendHumanBlock
{
    
    public WorldSendCounselorBlock(HumanDataProvider provider, HintControl hint = null) : base(provider, hint)
    {
        
    }

    protected override bool CheckHeroInAssault()
    {
        var partyList = Data.Get<List<AssaultPartyData>>("partyList");
        var assaultData = Data.Get<AssaultData>("assaultData");

        if (partyList == null || assaultData == null)
        {
            return false;
        }

        bool heroInMarch = false;
        bool heroInAssault = false;

        // Both lookups set the same shared flags, so a hit in either counts; the march flag is
        // filled but ignored.
        DataHelper.GetUserInAssault(CoreBase.Game.User.Id, partyList, ref heroInMarch, ref heroInAssault);
        DataHelper.GetUserInAssaultMarches(CoreBase.Game.User.Id, assaultData.Id, ref heroInMarch, ref heroInAssault);

        return heroInAssault;
    }
}
