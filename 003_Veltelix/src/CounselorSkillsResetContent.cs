/*
 * Adapts the generic skill reset to counselors: it takes the counselor data from Data, uses the
 * counselor reset item type and sends the reset for the current city and counselor.
 */
using System.Collections.Generic;
using UnityEngine;

public class CounselorSkillsResetContent : HumanSkillsResetContent
{
	protected Data.CounselorData _counselorData;

	public CounselorSkillsResetContent() : base(@"Counselor/CounselorResetSkillsContent")
	{
	}

	public override void BuyAndUse()
	{
		// Without counselor data, both purchase paths do nothing.
		if (_counselorData != null)
			base.BuyAndUse();
	}

	public override void Use()
	{
		if (_counselorData != null)
			base.Use();
	}

	protected override Braredex.Vikings.Server.API.Dictionary.ItemType GetItemType()
	{
		return Braredex.Vikings.Server.API.Dictionary.ItemType.Rv_ResetCouncilorSkills;
	}

	protected override void SendResetSkillsServerCommand(bool byMoney)
	{
		CoreBase.Server.Counselor.ResetSkills(CoreBase.Game.User.CurrentCityId, _counselorData.Id, byMoney);
	}

	protected override void CreateControls()
	{
		// Read before base.CreateControls, so it is already set if the base calls the overrides
		// while building.
		_counselorData = Data.Get<Data.CounselorData>("counselorData");
		base.CreateControls();
	}
}
