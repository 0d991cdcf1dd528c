/*
 * Header line of the task list that shows a fixed localized hint. The title is set in the
 * constructor, before controls are created, and content is parented under the "Text" transform.
 */
using EZData;
using UnityEngine;

public class KvkCompetitionTasksTitleControl : DynamicControl
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();

	public Property<string> TitleProperty
	{
	    get { return _privateTitleProperty; }
	}

	public string Title
	{
	    get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
	}
	
	public override Transform ContentTransform
	{
		get { return Find("Text"); }
	}

    public KvkCompetitionTasksTitleControl():base("Competitions/Kingdom/Stages/KvkCompetitionTasksTitleControl")
	{
		Title = Language.KingdomsWar.CompletingTasksYouEarnPointsBringKingdomCloserVictory;
	}
}
