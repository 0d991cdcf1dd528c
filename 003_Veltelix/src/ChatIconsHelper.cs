/*
 * Gives the sprite names for chat icons. An alliance role maps to a rank icon, with Leader as
 * "number1" through NewRecruit as "number5". A VIP level is appended to "vip", so level 3 gives
 * "vip3".
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

public static class ChatIconsHelper
{
    public static string GetRankIconNameByRank(AllianceMemberRoleType rank)
    {
        switch (rank)
        {
            case AllianceMemberRoleType.NewRecruit:
                return "number5";
            case AllianceMemberRoleType.Leader:
                return "number1";
            case AllianceMemberRoleType.FoundingPartner:
                return "number2";
            case AllianceMemberRoleType.ViceLeader:
                return "number3";
            case AllianceMemberRoleType.Officer:
                return "number4";
            // Any role not listed gets the same icon as Officer.
            default:
                return "number4";
        }
    }

    public static string GetVipIconNameByVipLevel(int vipLevel)
    {
        return "vip" + vipLevel;
    }
}
