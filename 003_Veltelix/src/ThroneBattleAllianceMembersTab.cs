/*
 * The throne battle alliance members tab, built from the competition details stored under
 * "competitionDataDetails". Without that data the tab stays empty, and a user with no alliance
 * sees only a message block. Otherwise a scroll lists members at the throne and members at home,
 * each group titled and sorted by total power. Member rows are activated and deactivated as they
 * enter and leave view.
 */
using System.Collections.Generic;
using Data;

public class ThroneBattleAllianceMembersTab : DynamicControl
{
	private Scroll _scroll;
	private CompetitionData _competitionData;

	public ThroneBattleAllianceMembersTab() : base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
	    base.CreateControls();
	    IsFlexibleHeight = IsFlexibleWidth = true;
		_competitionData = Data.Get<CompetitionData>("competitionDataDetails");
		if (_competitionData == null)
		{
		    return;
		}
		UpdateView();
	}

	private void UpdateView()
	{
		if (_competitionData == null) return;
		// Clears the previous children so that repeated calls rebuild the tab instead of stacking
		// content.
		CleanChilds();

		if (CoreBase.Game.User.Alliance == null)
		{
			AddChild(IoCSetup.Resolve<ThroneBattleAllianceMemberMessageBlock>(Language.EmperorKingdom.YouNeedBeClanMemberTakePartBattleThrone));
			return;
		}

	    AddTopSpacing();
        _scroll = AddChild<Scroll>();
        _scroll.Sticked = false;
		_scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
		_scroll.DisableInvisibleItems = true;
        AddList(Language.EmperorKingdom.InJotunheim, _competitionData.ThroneBattle.MembersAtThrone.List);
        AddList(Language.EmperorKingdom.InHomeKingdomWithoutColonies, _competitionData.ThroneBattle.MembersAtHome.List);
		AddBottomSpacing();
    }

    protected virtual void AddScrollSpacing()
    {
        _scroll.AddChild(new VBorderSpacingControl(8));
    }

    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(17));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBorderSpacingControl(17));
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
	{
	    // Titles and spacers in the scroll are ignored. Only member rows have their game object
	    // toggled.
	    var member = control as CompetitionAllianceMemberControl;
	    if (member == null)
	        return;

		member.Instance.SetActive(isVisible);
	}

    private void AddList(string caption, List<UserData> members)
    {
        // An empty group adds neither a title nor spacing.
        if (members.Count == 0) return;

        _scroll.AddChild(new CompetitionTitleControl(caption));
        AddScrollSpacing();
        // Sorts the stored list itself in descending order of power, so powers 100, 300, 200
        // become 300, 200, 100.
        members.Sort((x, y) => y.PowerTotal.CompareTo(x.PowerTotal));
        foreach (var userData in members)
            _scroll.AddChild(new ThroneBattleAllianceMemberControl(userData));
    }
}
