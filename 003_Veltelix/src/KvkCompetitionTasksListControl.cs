/*
 * A collapsible task list whose expanded state is remembered per competition type in PlayerPrefs.
 * Setting IsShow saves the state and applies it to every existing child. The AddChild override
 * applies it to each child added later, so rows appended while the list is collapsed start hidden.
 * The saved value is read in CreateControls and defaults to expanded.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class KvkCompetitionTasksListControl : DynamicControl
{
    private readonly CompetitionsType _competitionsType;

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

	private readonly Property<string> _privatePointsProperty = new Property<string>();

	public Property<string> PointsProperty
	{
	    get { return _privatePointsProperty; }
	}

	public string Points
	{
	    get { return PointsProperty.GetValue(); }
        set { PointsProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateIsShowProperty = new Property<bool>(true);

	public Property<bool> IsShowProperty
	{
	    get { return _privateIsShowProperty; }
	}

	public bool IsShow
	{
	    get { return IsShowProperty.GetValue(); }
        // The state is saved on every set, including the restore done in CreateControls.
        set
        {
            IsShowProperty.SetValue(value);
            
            PlayerPrefs.SetInt(PrefsKey, value ? 1 : 0);

            LockUpdate(true);
            foreach (var control in _childs)
                control.Visible = IsShow;
            LockUpdate(false);
        }
	}

    public void OnClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
        IsShow = !IsShow;
    }

    /// <summary>
    /// The base insertion runs first, so the child is in place before its visibility is set.
    /// </summary>
    public override T AddChild<T>(T control, int beforePosition = -1)
    {
        base.AddChild(control, beforePosition);
        if (control != null)
            control.Visible = IsShow;
        return control;
    }
	
	public override Transform ContentTransform
	{
		get { return Find("childs"); }
	}

    public KvkCompetitionTasksListControl(CompetitionsType competitionsType) : base("Competitions/Kingdom/Stages/KvkCompetitionTasksListControl")
	{
	    _competitionsType = competitionsType;
	}

    protected override void CreateControls()
	{
        base.CreateControls();
	    Title = Language.DailyCompetitions_Dialog.Tasks;
		Points = Language.DailyCompetitions_Dialog.Points;
        IsShow = PlayerPrefs.GetInt(PrefsKey, 1) == 1;
	}

	protected string PrefsKey
	{
		// One key per competition type: the type's name followed by
		// ":CompetitionTasksListControl:IsShow", so each type keeps its own state.
		get { return _competitionsType + ":CompetitionTasksListControl:IsShow"; }
	}
}
