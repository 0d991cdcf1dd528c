/*
 * Builds one gym list row per unit type and exposes bindable properties for name, description,
 * icon, learned-level count, research availability, cost ratio and a click effect. CreateControls
 * fills the text and icon and creates an empty queue list. It then runs UpdateView and
 * UpdateQueueView and subscribes to improve, queue and building change events, which Clean
 * unsubscribes. UpdateView sums the levels of all the type's improvements and marks the row
 * researchable when some improvement has a next level with no outstanding requirement.
 * UpdateQueueView rebuilds one child row per queued improvement and switches ViewType.
 */
using System.Collections.Generic;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class GymUnitTypeListItem : DynamicControl
{
    /// <summary>
    /// PreferableSize reads this list's count, so it throws until CreateControls has created the
    /// list.
    /// </summary>
    protected List<GymUnitTypeQueueItem> _queuesList;

    public GymUnitTypeListItem(UnitType type)
        : base("Gym/UnitTypeListItem")
	{
		UnitType = type;
	}

    public Property<string> NameProperty { get; } = new Property<string>();
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }
	 
	public Property<string> DescriptionProperty { get; } = new Property<string>();
    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    public Property<Texture2D> ImageProperty { get; } = new Property<Texture2D>();
    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public Property<string> LearnedProperty { get; } = new Property<string>();
    public string Learned
    {
        get { return LearnedProperty.GetValue(); }
        set { LearnedProperty.SetValue(value); }
    }

    public Property<string> LearnedNofNProperty { get; } = new Property<string>();
    public string LearnedNofN
    {
        get { return LearnedNofNProperty.GetValue(); }
        set { LearnedNofNProperty.SetValue(value); }
    }

    public Property<bool> CanBeResearchedProperty { get; } = new Property<bool>();
    public bool CanBeResearched
    {
        get { return CanBeResearchedProperty.GetValue(); }
        set { CanBeResearchedProperty.SetValue(value); }
    }

    public Property<int> ViewTypeProperty { get; } = new Property<int>();
    public int ViewType
    {
        get { return ViewTypeProperty.GetValue(); }
        set { ViewTypeProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty { get; } = new Property<bool>();
    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public Property<string> RatioTextProperty { get; } = new Property<string>();
    public string RatioText
    {
        get { return RatioTextProperty.GetValue(); }
        set { RatioTextProperty.SetValue(value); }
    }

    public Property<bool> ShowRatioInfoProperty { get; } = new Property<bool>();
    public bool ShowRatioInfo
    {
        get { return ShowRatioInfoProperty.GetValue(); }
        set { ShowRatioInfoProperty.SetValue(value); }
    }

    public Property<bool> IsBaseRatioProperty { get; } = new Property<bool>();
    public bool IsBaseRatio
    {
        get { return IsBaseRatioProperty.GetValue(); }
        set { IsBaseRatioProperty.SetValue(value); }
    }

    public void Click()
    {
        if (Clicked != null)
        {
            Clicked(UnitType);
        }
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public UnitType UnitType { get; private set; }

	public event ParameterHandler<UnitType> Clicked;

    public override Transform ContentTransform
    {
        get
        {
            return Find("childs");
        }
    }

    public override Point PreferableSize
    {
        get
        {
            // The size controller gets the queue row count as questCount before the base size is
            // computed.
            _preferableSizeController.SetParameter("questCount", _queuesList.Count);
            return base.PreferableSize;
        }
    }

    public override void Clean()
    {
        base.Clean();

        Clicked = null;
        CoreBase.Game.BuildingManager.Changed -= BuildingChangedHandler;
        CoreBase.Game.UnitsImproveManager.QueueChanged -= QueueChangedHandler;
        CoreBase.Game.UnitsImproveManager.Changed -= UnitImproveUpdatedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        InitText();

        string iconName;
        if (CoreBase.Game.Dictionary.UnitTypeImproveIcons.TryGetValue(UnitType, out iconName))
        {
            SetImage(ImageProperty, iconName);
        }

        ClickEffectEnable = false;
        _queuesList = new List<GymUnitTypeQueueItem>();
		UpdateView();
        UpdateQueueView();

        CoreBase.Game.UnitsImproveManager.Changed += UnitImproveUpdatedHandler;
        CoreBase.Game.UnitsImproveManager.QueueChanged += QueueChangedHandler;
        CoreBase.Game.BuildingManager.Changed += BuildingChangedHandler;
    }

    protected virtual void InitText()
    {
        // The localized name and description arrays are indexed by the enum's integer value.
        Name = Language.ValkyriesCitadel_Dialog.ResearchClassName[(int)UnitType];

        Description = Language.ValkyriesCitadel_Dialog.ResearchClassDescription[(int)UnitType];
    }

	protected virtual void UpdateView() 
	{
        UnitImproveCategoryGroup unitImproveList;
        if (!CoreBase.Game.Dictionary.UnitImprovesByType.TryGetValue(UnitType, out unitImproveList))
        {
            CoreBase.LogError("Error: Not found improve class!");
            return;
        }
		
	    int l = 0;
	    int n = 0;

        // n totals every max level and l the user's current levels; e.g. maxima 10 and 5 at levels
        // 3 and 5 give 8 of 15.
        foreach (UnitImprove improve in unitImproveList)
        {
            n += improve.MaxLevel;
            l += DataHelper.GetUserUnitImproveLevel(improve);
        }

        Learned = string.Empty;
        // Concatenating with empty strings turns l into a string before formatting.
        LearnedNofN = string.Format(Language.ValkyriesCitadel_Dialog.Upgrades_NofN, string.Empty + l + string.Empty, n);
        UpdateRatio();

        // When every improvement is at max level, nothing is left to research.
        if (n == l)
        {
            CanBeResearched = false;
            return;
        }
		
        var canBeResearched = false;
        foreach (var improve in unitImproveList)
        {
            var improveProblems = GetImproveProblems(improve);
            // A non-null Condition means a next level exists; it counts only with zero
            // requirements, and the first match ends the search.
            if (improveProblems != null && improveProblems.Requirements.Count == 0)
            {
                canBeResearched = true;
                break;
            }
        }
        CanBeResearched = canBeResearched;
	}

    protected void UpdateRatio()
    {
        ShowRatioInfo = false;
        IsBaseRatio = false;

        UnitsImproveData unitsImproveData;
        var unitImproveRatioId = DataHelper.GetUnitImproveRatioId(UnitType);

        // Ratio info stays hidden only for ratio id 1 when the user has no improve data for this
        // type and nothing is queued; every other id is shown.
        if (unitImproveRatioId == 1 &&
            !CoreBase.Game.User.UnitsImprove.TryGetValue(UnitType, out unitsImproveData)
            && !DataHelper.IsUnitImproveInQueue(UnitType))
        {
            return;    
        }
        IsBaseRatio = unitImproveRatioId == 1;
        ShowRatioInfo = true;
        // The level name is wrapped in colour and bold markup before it goes into the cost text.
        RatioText = string.Format(Language.ValkyriesCitadel_Dialog.CostImprovement, "[ffe49c][b]" + Language.ValkyriesCitadel_Dialog.CostImprovement_Level[unitImproveRatioId] + "[-][-]");
    }

    protected Condition GetImproveProblems(UnitImprove improve)
    {
        Condition problems = null;

        UnitsImproveData unitsImprove;
        // Without user data for this type, level 1 of the improvement is checked.
        if (!CoreBase.Game.User.UnitsImprove.TryGetValue(UnitType, out unitsImprove))
        {
            return DataHelper.GetUpgradeProblems(improve.Id, 1);
        }

        int improveLevel;
        // A missing level entry leaves improveLevel at 0, so level 1 is checked; a maxed
        // improvement returns null.
        if (!unitsImprove.Levels.TryGetValue(improve.Id, out improveLevel) ||
            improveLevel < improve.MaxLevel)
        {
            problems = DataHelper.GetUpgradeProblems(improve.Id, improveLevel + 1);
        }

        return problems;
    }

    protected virtual void UpdateQueueView()
    {
        // Old queue rows are cleaned and dropped before the rebuild.
        for (int i = 0; i < _queuesList.Count; i++)
        {
            _queuesList[i].Clean();
        }
        _queuesList.Clear();

        UnitImproveCategoryGroup unitImproveList;
        if (!CoreBase.Game.Dictionary.UnitImprovesByType.TryGetValue(UnitType, out unitImproveList))
        {
            return;
        }

        foreach (var improve in unitImproveList)
        {
			UnitImproveQueueData queueInfo = UnitsImproveManager.FindImproveQueueById(improve.Id);

	        // Improvements with no queue entry are skipped, and so is every improvement while
	        // Instance is null.
	        if (queueInfo == null || Instance == null) continue;
	        var queueItem = AddChild(new GymUnitTypeQueueItem(queueInfo));
	        _queuesList.Add(queueItem);
	    }

        // ViewType 0 means there are no queue rows, and 1 means there is at least one.
        ViewType = _queuesList.Count == 0 ? 0 : 1;

		Update();
	}

    void UnitImproveUpdatedHandler(UpdateTypes v1, List<UnitType> v2)
	{
		// UpdateView is deferred one frame under a key made from UpdateListInfo and the unit type.
		Helper.Wait1Frame(UpdateView, "UpdateListInfo" + UnitType);
	}

    void QueueChangedHandler(UpdateTypes v1, List<string> v2)
	{
		Helper.Wait1Frame(UpdateView, "UpdateListInfo" + UnitType);
		// The queue rows are rebuilt at once, while the summary waits a frame.
		UpdateQueueView();
	}

    void BuildingChangedHandler(UpdateTypes v1, int v2, List<string> v3)
    {
        // Building changes rerun UpdateView right away, without the one-frame delay the improve
        // handlers use.
        UpdateView();
    }
}
