/*
 * Resource-map variant of the user info block: it loads the "World/UserInfoResourceBlock" prefab
 * and shows the power and alliance values in bold, inheriting everything else.
 */
using UnityEngine;

/// <summary>
/// Symbol in Ressourcenkarte
/// </summary>
public class WorldUserInfoResourceBlock : WorldUserInfoBlock
{
	public WorldUserInfoResourceBlock() : base("World/UserInfoResourceBlock")
	{
	}

	protected override string PowerStringPattern
	{
		get { return "[dca563]" + Language.Locations_Dialog.Power + "[-] [FFe49c][b]{0}[/b][-]"; }
	}

	protected override string AllianceStringPattern
	{
		get { return "[dca563]" + Language.Bookmarks_Dialog.Alliance + ": [-] [FFe49c][b]{0}[/b][-]"; }
	}
}
