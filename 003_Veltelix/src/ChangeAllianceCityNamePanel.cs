/*
 * Gives the shared rename panel everything that is specific to the alliance city: the rename item
 * type, the block prefab, the texts, the name shown now, and the server call.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Renames the alliance city with the alliance city rename item.
/// </summary>
public class ChangeAllianceCityNamePanel : RenamePanel
{
	public ChangeAllianceCityNamePanel()
		: base(ItemType.AllianceCityRename, "AllianceCity/ChangeAllianceCityNameBlock")
	{
	}

	protected override string CaptionText { get { return Language.ClanCity.ChangeCityName_Caption; } }

	protected override string CurrentName { get { return CoreBase.Game.User.AllianceCity.CityNameOrDefault; } }

	protected override string NameWarning { get { return Language.ClanCity.EnterNewCityName; } }

	protected override void Rename(string name, bool forMoney)
	{
		// forMoney is passed on unchanged to the alliance city rename request.
		CoreBase.Server.AllianceCity.RenameAllianceCity(name, forMoney);
	}
}
