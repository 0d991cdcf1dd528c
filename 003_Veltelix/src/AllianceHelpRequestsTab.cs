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
			_scroll.AddChild(new SimpleTextBlock(request.Type + " " + request.HelpersCount, 5));
		}
		Update();
	}
}
