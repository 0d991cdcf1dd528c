/*
 * Gives the shared rename panel everything that is specific to the current city: the city rename
 * item, the block prefab, the texts, the name shown now, and the server call.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Renames the current city with the city rename item.
/// </summary>
public class ChangeTownNamePanel : RenamePanel
{
	public ChangeTownNamePanel()
		: base(ItemType.CityRename, "ChangeTownName/ChangeTownNameBlock")
	{
	}

	protected override string CaptionText { get { return Language.Stronghold_Dialog.Connected_Win_Name_ChangeName; } }

	protected override string CurrentName { get { return CoreBase.Game.User.CurrentCity.Name; } }

	protected override string NameWarning { get { return Language.Stronghold_Dialog.MaxLengthOfCityName20symbols; } }

	protected override void Rename(string name, bool forMoney)
	{
		// Renames the city the user is in now, the same city whose name CurrentName shows, and
		// passes forMoney on unchanged.
		CoreBase.Server.City.RenameCity(CoreBase.Game.User.CurrentCityId, name, forMoney);
	}
}
