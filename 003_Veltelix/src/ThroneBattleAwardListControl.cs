/*
 * The throne battle award list. Players who are not emperor first see a description and spacing.
 * Then one item is added for each present description in the stored competition details.
 */
using UnityEngine;

public class ThroneBattleAwardListControl : DynamicControl
{
	public ThroneBattleAwardListControl() : base("Competitions/ThroneBattle/ThroneBattleAwardListControl")
	{
	}

    public override Transform ContentTransform
    {
        // Items are parented under the instance's "childs" transform.
        get { return Instance.transform.Find("childs"); }
    }

    protected override void CreateControls()
	{
	    base.CreateControls();

		if (!DataHelper.IsMeEmperor)
		{
			AddChild<ThroneBattleAwardDescriptionControl>();
            AddDescriptionSpacing();
		}

		var competitionData = Data.Get<CompetitionData>("competitionDataDetails");
		var presentDesriptions = competitionData.ThroneBattle.PresentDesriptions;
		var count = presentDesriptions.Count;
		for (var i = 0; i < count; i++)
		{
			AddChild(IoCSetup.Resolve<ThroneBattleAwardListItemControl>(presentDesriptions[i]));
			// Separators go only between items, never after the last one, so three items get two.
			if (i < count - 1)
			{
				AddSeparator();
			}
		}
	}

    protected void AddDescriptionSpacing()
    {
        AddChild(new VBorderSpacingControl(5));
    }

    protected void AddSeparator()
    {
    }
}
