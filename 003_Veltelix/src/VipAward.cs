/*
 * Award of vip points read from "vipPoints", shown with the bank dialog's vip text and the vip
 * icon.
 */
using DictionaryInfo;

public class VipAward : AwardBase
{
	public VipAward(SimpleJson.JSONNode data) : base(data, "vipPoints")
	{ }

	public override string GetLocalizedDescription()
	{
		return Language.Bank_Dialog.VipPoints;
	}

	public override string GetIconPath()
	{
		return CoreBase.Game.Dictionary.ClientSettings.VipPointsIconPath; 
	}
}
