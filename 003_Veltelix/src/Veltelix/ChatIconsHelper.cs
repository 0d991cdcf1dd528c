/*
 * Maps chat data to sprite names. Alliance roles map to number icons, VIP levels to "vip" plus the
 * level, and shared reports to one fixed icon.
 */
using UnityEngine;

namespace Veltelix
{
    public static class ChatIconsHelper
    {
		public static string GetRankIconNameByRank(Braredex.Vikings.Server.API.AllianceMemberRoleType rank)
        {
			switch (rank)
			{
	        case Braredex.Vikings.Server.API.AllianceMemberRoleType.Member:
				return "number5";
			case Braredex.Vikings.Server.API.AllianceMemberRoleType.Founder:
				return "number1";
			case Braredex.Vikings.Server.API.AllianceMemberRoleType.Deputy:
				return "number2";
	        case Braredex.Vikings.Server.API.AllianceMemberRoleType.ConfidentialCouncilMember:
				return "number3";
			case Braredex.Vikings.Server.API.AllianceMemberRoleType.CombatCouncilMember:
				return "number4";
			default:
				// Roles not listed get the same number4 icon as combat council members.
				return "number4";
			}
        }
		
		public static string GetVipIconNameByVipLevel(int vipLevel)
        {
			// Level 3 gives "vip3".
			return "vip" + vipLevel;
        }
		
		public static string SharedReportIcon
		{
			get
			{
				return "star_share";
			}
		}
    }
}
