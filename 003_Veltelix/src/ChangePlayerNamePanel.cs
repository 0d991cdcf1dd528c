/*
 * Gives the shared rename panel everything that is specific to the player: the user rename item,
 * the logged-in block prefab, the texts, the current name, and the server call.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Renames the player with the player rename item.
/// </summary>
public class ChangePlayerNamePanel : RenamePanel
{
	public ChangePlayerNamePanel()
		: base(ItemType.UserRename, ChangePlayerNameBlockConst.LoggedInPrefabPath)
	{
	}

	protected override string CaptionText { get { return Language.FB_Connect_Dialog.Win_ChangeName; } }

	protected override string CurrentName { get { return CoreBase.Game.User.Name; } }

	protected override string NameWarning { get { return Language.Message.YouHaveToEnterNewNameOfPlayer; } }

	protected override void Rename(string name, bool forMoney)
	{
		// Both the name and forMoney go to the change-name request unchanged.
		CoreBase.Server.User.ChangeName(name, forMoney);
	}
}
