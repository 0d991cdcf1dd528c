/*
 * Supplies formatting and layout details for alliance mail and search list items. Text is coloured
 * with NGUI [rrggbb]...[-] tags. Times are converted to local time and split into a time line and
 * a date line, the alliance status and member count get their own colours, and the search
 * container defaults to 768 by 172.
 */
using UnityEngine;
using System;
using Data;

namespace Veltelix
{
    public class AllianceBattleMailListItemHelper : IAllianceBattleMailListItemHelper
    {
		public AllianceBattleMailListItemHelper()
        {
        }

		public string FormatDateTime(DateTime date)
		{
			return string.Format("[ff1c04]{0:HH}:{0:mm}[-]\n[ffbd30]{0:dd}/{0:MM}/{0:yyyy}[-]", date.ToLocalTime());
		}
    }
	
	/// <summary>
    /// Элемент управления найденным альянсом (|alliancelogo| name desc...)
    /// </summary>
    public class AllianceSearchItemControl : global::AllianceSearchItemControl
    {
	    public AllianceSearchItemControl(AllianceData allianceData, bool alreadySendRequest) : base(allianceData, alreadySendRequest)
	    {
		    
	    }

	    protected override void SetInfoButtonPosition(bool isCentered)
	    {
		    InfoBtnPosition = isCentered ? new Vector3(7.0f, 11.0f, 0.0f) : new Vector3(7.0f, 46.0f, 0.0f);
		}

	    protected override string GetAllianceType()
	    {
		    // Any status other than Open is shown with the closed text in red.
		    return _allianceData.AllianceStatus == Braredex.Vikings.Server.API.AllianceStatusType.Open ?
			    string.Format ("[8D0802]{0}[-]", Language.AnotherAlliance_Information_Dialog.Opened) :
			    string.Format ("[FF0000]{0}[-]", Language.Alliance_PlayerNotIn_Dialog.Closed);
	    }

	    protected override void SetMembersCount()
	    {
			// A full alliance shows in red, for example [FF0000]50/50[-], while 12/50 keeps the
			// darker colour.
			MembersCount = _allianceData.MembersCount == _allianceData.MaxMembers ? "[FF0000]" : "[8D0802]";
			MembersCount += _allianceData.MembersCount + "/" + _allianceData.MaxMembers + "[-]";
	    }
    }

	public class AllianceSearchItemControlContainer : global::AllianceSearchItemControlContainer
	{
		public AllianceSearchItemControlContainer(AllianceData allianceData, bool alreadySendRequest, int width = 768, int height = 172) : base(allianceData, alreadySendRequest, width, height)
		{
		}
	}
}
