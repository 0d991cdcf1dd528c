/*
 * Shows one reward checkpoint as a collapsible list headed by its point threshold. A click toggles
 * the list, creates the reward rows on the first expansion, and one frame later scrolls the
 * enclosing ListBox to bring the opened list into view. Whether the checkpoint is reached is
 * worked out on creation and again each time the competitions manager raises UpdatePoints. The
 * handler is subscribed in CreateControls and removed in Clean.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.CompetitionInfoTab.Achievements;
using EZData;
using UnityEngine;

public class KvkCompetitionAwardsListControl : DynamicControl
{
	private readonly CompetitionCheckPoint _checkPoint;

    private readonly AchievementsDataProvider _provider;

    /// <summary>
    /// With a provider, achievement is judged against the provider's points. The single-argument
    /// constructor leaves it null, and the check then falls back to the user's opened competition.
    /// </summary>
    public KvkCompetitionAwardsListControl(CompetitionCheckPoint checkPoint, AchievementsDataProvider provider) : this(checkPoint)
    {
        _provider = provider;
    }

    public KvkCompetitionAwardsListControl(CompetitionCheckPoint checkPoint) : base("Competitions/Kingdom/Stages/KvkCompetitionAwardsListControl")
	{
        _checkPoint = checkPoint;
	}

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

	private readonly Property<bool> _privateIsShowProperty = new Property<bool>();

	public Property<bool> IsShowProperty
	{
	    get { return _privateIsShowProperty; }
	}

	public bool IsShow
	{
	    get { return IsShowProperty.GetValue(); }
        set { IsShowProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateAchievedProperty = new Property<bool>();

	public Property<bool> AchievedProperty
	{
	    get { return _privateAchievedProperty; }
	}

	public bool Achieved
	{
	    get { return AchievedProperty.GetValue(); }
        set { AchievedProperty.SetValue(value); }
	}

	private readonly Property<string> _privateIdValueProperty = new Property<string>();

	public Property<string> IdValueProperty
	{
	    get { return _privateIdValueProperty; }
	}

	public string IdValue
	{
	    get { return IdValueProperty.GetValue(); }
        set { IdValueProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Child reward rows are parented under the prefab's "content" transform.
	/// </summary>
	public override Transform ContentTransform
	{
		get { return Find("content"); }
	}
	
    public void OnClick()
	{
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
	    
        // Updates are locked while rows are created and shown, so the layout changes are applied
        // together after unlocking.
        LockUpdate(true);
        
        IsShow = !IsShow;

        // Rows are built only on the first expansion. Later clicks only flip the visibility of the
        // existing rows.
        if (ChildCount == 0 && IsShow)
		{
		    for (var i = 0; i < _checkPoint.Presents.Count; ++ i)
		    {
                AddChild(IoCSetup.Resolve<CompetitionAwardsListItemControl>(_checkPoint.Presents[i], true));
            }
		}

		foreach (var control in _childs)
			control.Visible = IsShow;

	    LockUpdate(false);

        // Deferred one frame so the scroll calculation reads positions after the layout has been
        // rebuilt. Every exit path releases the lock taken at its start.
        Helper.Wait1Frame(() =>
            {
                LockUpdate(true);
                if (!IsShow)
                {
                    LockUpdate(false);
                    return;
                }
		        var listBox = ParentScroll();
		        if (listBox == null)
		        {
		            LockUpdate(false);
		            return;
		        }
		        var list = UIWidget;
		        var uiListBox = listBox.UIListBox;
		        var bottomLeft = Ngui.Camera.WorldToViewportPoint(uiListBox.worldCorners[1]);
		        // Converts the list box corner's viewport height into panel units measured from
		        // the top of the screen. For example, a 1000-pixel screen, a y of 0.9 and a scale
		        // of 1 give -100.
		        var boxClickPosition = Screen.height*(bottomLeft.y - 1)/PanelManager.Instance.Scale;
		        var localPosition = PanelManager.Instance.PanelsRoot.InverseTransformPoint(list.transform.position);
		        var currentPosition = localPosition.y + uiListBox.ScrollAbsolutePosition;
		        // Scrolling by the gap between the corner height and this control's
		        // scroll-independent height moves the control to that corner. The target is
		        // clamped to the valid scroll range.
		        var difference = (int) (boxClickPosition - currentPosition);
		        LockUpdate(false);
		        uiListBox.ScrollToPosition(Mathf.Clamp(uiListBox.ScrollAbsolutePosition + difference, 0, uiListBox.MaxScrollPosition));
            }, "KvkCompetitionAwardsListControl:OnClick");
	}

    /// <summary>
    /// Walks up the parent chain to the nearest ListBox ancestor and returns null when there is
    /// none.
    /// </summary>
    private ListBox ParentScroll()
    {
        ListBox scroll = null;
        DynamicControl parent = Parent;
        while (scroll == null)
        {
            if (parent == null)
                return null;
            scroll = parent as ListBox;
            parent = parent.Parent;
        }
        return scroll;
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
    }

    protected override void CreateControls()
	{
        base.CreateControls();
		var competition = CoreBase.Game.User.CompetitionOpened;
		// With no opened competition, the title stays unset and no UpdatePoints subscription is
		// made.
		if (competition == null) return;
        
		Title = string.Format("{0} {1}", Helper.FormatNumberWithSeparator(_checkPoint.Value, ","), Language.DailyCompetitions_Dialog.NPoints);       
        IdValue = _checkPoint.PointId.ToString();

	    UpdateAchived();

        CoreBase.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
    }

    private void EventUpdatePointsHandler(CompetitionData competition)
	{
        UpdateAchived();
	}

    private void UpdateAchived()
    {
        if (_provider != null)
        {
            Achieved = _checkPoint.Value <= _provider.Points;
            return;
        }

        var competition = CoreBase.Game.User.CompetitionOpened;
        if (competition == null)
            return;
        // Uses the larger of the competition points and the personal points. With Points 800 and
        // PersonalPoints 1200, a 1000-point checkpoint counts as achieved.
        var personalPoints = competition.Points > competition.PersonalPoints ? competition.Points : competition.PersonalPoints;
	    Achieved = _checkPoint.Value <= personalPoints;
    }
}
