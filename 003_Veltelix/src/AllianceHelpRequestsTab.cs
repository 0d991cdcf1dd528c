/*
 * Keeps a scroll of the clansmen's help requests in step with AllianceManager. FillData is
 * subscribed while the tab is built and unsubscribed in Clean, and each change rebuilds the whole
 * list from the user's current requests. HelpAllClick gathers every request's process key and
 * sends them all in one server call.
 */
using System.Collections.Generic;
using Data;

/// <summary>
/// The clansmen's requests for help; one press helps them all.
/// </summary>
public class AllianceHelpRequestsTab : DynamicControl
{
	private Scroll _scroll;

	public AllianceHelpRequestsTab() : base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		AddChild(new VBorderSpacingControl(16));
		_scroll = AddChild(new Scroll());
		AddChild(new VBorderSpacingControl(12));
		// FillData also runs once here, because the event only reports later changes.
		CoreBase.Game.AllianceManager.AllianceHelpRequestsChanged += FillData;
		FillData();
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceHelpRequestsChanged -= FillData;
		base.Clean();
	}

	public void HelpAllClick()
	{
		var keys = new List<string>();
		foreach (AllianceHelpRequestData request in CoreBase.Game.User.AllianceHelpRequests)
		{
			keys.Add(request.ProcessKey);
		}
		// With no requests, the press returns before the click sound and sends nothing.
		if (keys.Count == 0)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		CoreBase.Server.Alliance.HelpRequestComplete(keys);
	}

	private void FillData()
	{
		_scroll.CleanChilds();
		var requests = CoreBase.Game.User.AllianceHelpRequests;
		if (requests.Count == 0)
		{
			_scroll.AddChild(new NoBlock(Language.Alliance_PlayerIn_HelpClan_Screen.RequestsForAssistanceNo));
		}
		foreach (AllianceHelpRequestData request in requests)
		{
			// A request without a user gives a line that starts with ": ".
			string user = request.User != null ? DataHelper.GetUserName(request.User) : string.Empty;
			_scroll.AddChild(new SimpleTextBlock(user + ": " + Describe(request), 5));
		}
		Update();
	}

	/// <summary>
	/// What the clansman builds: the building and the level it reaches; other processes by their kind.
	/// </summary>
	private static string Describe(AllianceHelpRequestData request)
	{
		// Example: a construction request for level 5 reads as the building's name followed by "
		// 5".
		return request.Type == Braredex.Vikings.Server.API.Dictionary.HelpType.Construct
			? DataHelper.GetBuildingName(request.BuildingId) + " " + request.Level
			: request.Type.ToString();
	}
}
