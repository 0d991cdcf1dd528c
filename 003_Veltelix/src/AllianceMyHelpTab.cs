/*
 * Lists the player's running construction, research and unit-improvement timers, each as a row for
 * asking the alliance for help or for speeding it up. AllianceMyHelpTab.CreateControls lays out
 * spacing, a header and a scroll, then FillData rebuilds the rows from the current city's building
 * queue, the research queue and the unit-improve queue. When all three are empty it shows a "no
 * processes" block instead. Each MyHelpRequestItem sorts its timer data by runtime type and fills
 * its texts once. On every frame it resyncs its help state with the user's help requests and turns
 * on free boost once the remaining time falls below the free-speedup threshold.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;

public class AllianceMyHelpTab : DynamicControl
{	
	private Scroll _scroll;
	private NoBlock _noBlock;

	public AllianceMyHelpTab() : base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;

		TopBorder();
		AddTopSpacing();

		AddChild<DynamicControl>(new DynamicControl("AlliancePanel/ItemsCaption"));

		_scroll = AddChild<Scroll>();

		AddBottomSpacing();

		FillData();
	}

	protected virtual void TopBorder()
	{
	}

	protected virtual void AddTopSpacing()
	{
		AddChild(new VBorderSpacingControl(16));
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild(new VBorderSpacingControl(12));
	}

	/// <summary>
	/// This method can be called again to rebuild the rows. It relies on _scroll and _noBlock to
	/// remember which of the two views is currently shown.
	/// </summary>
	public void FillData()
	{
		// Updates stay locked for the whole rebuild and are released by LockUpdate(false) at the
		// end.
		LockUpdate();

		// On a repeat call the existing scroll is emptied. If an earlier call replaced it with the
		// empty block, a new scroll is created and added here.
		if (_scroll != null)
		{
			_scroll.CleanChilds();
		}
		else
		{
			AddChild(_scroll = new Scroll());
		}

		//Construction
		if (CoreBase.Game.User.CurrentCity.BuildingsQueue.Count > 0)
		{
			foreach (KeyValuePair<string, Data.BuildingData> b in CoreBase.Game.User.CurrentCity.BuildingsQueue)
			{
				_scroll.AddChild<MyHelpRequestItem>(new MyHelpRequestItem(b.Value));
			}
		}

		//Research
		if (CoreBase.Game.User.ResearchQueue.Count > 0)
		{
			foreach (KeyValuePair<string, Data.ResearchData> r in CoreBase.Game.User.ResearchQueue)
			{
				_scroll.AddChild<MyHelpRequestItem>(new MyHelpRequestItem(r.Value));
			}
		}

		//Units
		if (CoreBase.Game.User.UnitsImproveQueue.Count > 0)
		{
			foreach (KeyValuePair<string, UnitImproveQueueData> u in CoreBase.Game.User.UnitsImproveQueue)
			{
				_scroll.AddChild<MyHelpRequestItem>(new MyHelpRequestItem(u.Value));
			}
		}

		// With no timers the scroll is removed and set to null. The empty-state block is added
		// once and reused on later calls.
		if (_scroll.ChildCount == 0)
		{
			if (_scroll != null)
				_scroll.Clean();
			_scroll = null;

			if (_noBlock == null)
			{
				AddChild(_noBlock = new NoBlock(Language.Alliance_PlayerIn_HelpClan_Screen.RunningProcessesAtMomentNo));
			}
			_noBlock.IsFlexibleHeight = true;
		}
		else
		{
			// When rows exist, any earlier empty-state block is removed.
			if (_noBlock != null)
				_noBlock.Clean();
			_noBlock = null;
		}

		if (_scroll != null)
		{
			// The scroll update is scheduled one frame later, so it runs after LockUpdate(false)
			// below.
			Helper.Wait1Frame(_scroll.Update);
		}

		LockUpdate(false);
	}
}

/// <summary>
/// One row for a single timer. _helpType decides which help request it looks up, which server
/// request it sends and which speedup screen it opens.
/// </summary>
public class MyHelpRequestItem : DynamicControl
{
	private Data.TimerData _data;
	private HelpType _helpType;
	private FreeSpeedupProcessType _freeSpeedupProcessType;

    private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateFreeBoostEnabledProperty = new Property<bool>();
    private readonly Property<string> _privateUserNameProperty = new Property<string>();
    private readonly Property<string> _privateMessageProperty = new Property<string>();
    private readonly Property<string> _privateHelpBtnLabelProperty = new Property<string>();
    private readonly Property<string> _privateTimeTextProperty = new Property<string>();
    private readonly Property<float> _privateScrollValueProperty = new Property<float>();

	/// <summary>
	/// Cleared for unit-improvement timers, so FrameUpdate never turns on free boost for them.
	/// </summary>
	private bool _freeBoostCanBeEnabled = true;

    public MyHelpRequestItem(Data.TimerData data)
			: base("AlliancePanel/AllianceMyHelpItemControl")
	{
		_data = data;

		// These are three separate type checks. A unit-improve timer keeps the default
		// _freeSpeedupProcessType, which is never read because its free boost stays disabled.
		if (_data is Data.BuildingData)
		{
			_helpType = HelpType.Construction;
			_freeSpeedupProcessType = FreeSpeedupProcessType.Construction;
		}

		if (_data is Data.ResearchData)
		{
			_helpType = HelpType.Research;
			_freeSpeedupProcessType = FreeSpeedupProcessType.Research;
		}

		if (_data is UnitImproveQueueData)
		{
			_helpType = HelpType.UnitImprove;
			_freeBoostCanBeEnabled = false;
		}
	}

    public Property<bool> HelpEnabledProperty
    {
        get { return _privateHelpEnabledProperty; }
    }

    public bool HelpEnabled
    {
        get { return HelpEnabledProperty.GetValue(); }
        set { HelpEnabledProperty.SetValue(value); }
    }

    public Property<bool> FreeBoostEnabledProperty
    {
        get { return _privateFreeBoostEnabledProperty; }
    }

    public bool FreeBoostEnabled
    {
        get { return FreeBoostEnabledProperty.GetValue(); }
        set { FreeBoostEnabledProperty.SetValue(value); }
    }

    public Property<string> UserNameProperty
    {
        get { return _privateUserNameProperty; }
    }

    public string UserName
    {
        get { return UserNameProperty.GetValue(); }
        set { UserNameProperty.SetValue(value); }
    }

    public Property<string> MessageProperty
    {
        get { return _privateMessageProperty; }
    }

    public string Message
    {
        get { return MessageProperty.GetValue(); }
        set { MessageProperty.SetValue(value); }
    }

    public Property<string> HelpBtnLabelProperty
    {
        get { return _privateHelpBtnLabelProperty; }
    }

    public string HelpBtnLabel
    {
        get { return HelpBtnLabelProperty.GetValue(); }
        set { HelpBtnLabelProperty.SetValue(value); }
    }

    public Property<string> TimeTextProperty
    {
        get { return _privateTimeTextProperty; }
    }

    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    public Property<float> ScrollValueProperty
    {
        get { return _privateScrollValueProperty; }
    }

    public float ScrollValue
    {
        get { return ScrollValueProperty.GetValue(); }
        set { ScrollValueProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
      
		// This default text stays until UpdateTime finds a matching help request.
		TimeText = Language.Alliance_PlayerIn_HelpClan_Screen.YouHaventRequestedHelp;

		if (_data is Data.BuildingData)
		{
		    var buildingData = _data as Data.BuildingData;

			UserName = Language.City_Dialog.UpgradingBuilding;
			// Level 1 counts as new construction and uses the construction text. Any higher level,
			// such as 3, uses the upgrade text with the building name and that level.
			Message = buildingData.Level == 1
				? String.Format(Language.BuildingInfo.BuildingsConstructionInProgress, DataHelper.GetBuildingName(buildingData))
				: String.Format(Language.SpeedUpProcess_Dialog.BuildingIsImprovedUpToLevel,
					DataHelper.GetBuildingName(buildingData), buildingData.Level);
		}
		else if (_data is Data.ResearchData)
		{
		    var researchData = _data as Data.ResearchData;

			UserName = Language.City_Dialog.UpgradingResearch;
			// The research name is found by using the research type's integer value as an index.
			Message = String.Format(Language.SpeedUpProcess_Dialog.ResearchesInProgress, Language.Researches.Name[(int)researchData.Research.Type].Value, researchData.Level);
		}
		else if (_data is UnitImproveQueueData)
		{
		    var unitData = _data as UnitImproveQueueData;

			UserName = Language.ValkyriesCitadel_Dialog.HelpClan_ImprovedTroops;
			Message = String.Format(Language.ValkyriesCitadel_Dialog.HelpClan_ImprovedKnowledge,
				Language.ValkyriesCitadel_Dialog.Researches_Name[unitData.ImproveId], unitData.Level);
		}
		UpdateTime();
    }

	/// <summary>
	/// When a request exists, it shows the helpers as a count over the maximum and the same ratio
	/// as the bar value. For example, 3 helpers with a maximum of 10 gives "3/10" and 0.3. With no
	/// request nothing changes. A maximum of 0 makes the float division give infinity or NaN, not
	/// an exception.
	/// </summary>
	private void UpdateTime()
	{
		Data.AllianceHelpRequestData helpRequest = GetHelpRequest();
		if (helpRequest != null)
		{
			HelpEnabled = true;
			int helpRequests = GetMaxHelpRequests();
			TimeText = helpRequest.HelpersCount + "/" + helpRequests;
			ScrollValue = (float)helpRequest.HelpersCount / helpRequests;
		}
	}

    /// <summary>
    /// Scans the user's help requests in order and returns the first one whose type and process key
    /// both match this row. Returns null if none match.
    /// </summary>
    private Data.AllianceHelpRequestData GetHelpRequest()
    {
        foreach (Data.AllianceHelpRequestData i in CoreBase.Game.User.UserHelpRequests)
        {
            if (i.Type == _helpType)
            {
                if (i.ProcessKey == _data.TimerKey)
                {
                    return i;
                }
            }
        }
        return null;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Checks the user's requests every frame, but refreshes the texts only when the answer
        // differs from the bound flag. So UpdateTime runs once per change.
        if (HelpEnabled != CoreBase.Game.User.ContainsUserHelpRequest(_helpType, _data.TimerKey, _data.CityId))
        {
            HelpEnabled = CoreBase.Game.User.ContainsUserHelpRequest(_helpType, _data.TimerKey, _data.CityId);
			UpdateTime();
        }

        // Free boost latches: once it is true it is not checked again. For example, with a
        // 300-second threshold, 299 seconds remaining turns it on.
        if (_freeBoostCanBeEnabled && !FreeBoostEnabled)
        {
			FreeBoostEnabled = _data.RemainingTime < DataHelper.GetFreeSpeedupSeconds(_freeSpeedupProcessType);
        }
    }

    /// <summary>
    /// Looks up the maximum number of helpers for the current city's castle level. A level missing
    /// from the table leaves m at 0.
    /// </summary>
    private int GetMaxHelpRequests()
    {
        int m = 0;
        CoreBase.Game.Dictionary.HelpRequestCount.TryGetValue(CoreBase.Game.User.CurrentCity.Castle.Level, out m);

        return m;
    }

    /// <summary>
    /// Sends the help request that matches this row's type. Construction also passes the city id.
    /// </summary>
    public void HelpClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        switch (_helpType)
        {
			case HelpType.Construction:
				CoreBase.Server.Alliance.RequestConstructHelp(_data.CityId, _data.TimerKey);
	            break;
			case HelpType.Research:
				CoreBase.Server.Alliance.RequestResearchHelp(_data.TimerKey);
	            break;
			case HelpType.UnitImprove:
				CoreBase.Server.Alliance.RequestUnitImproveHelp(_data.TimerKey);
	            break;
        }
    }

    /// <summary>
    /// Opens the speedup screen that matches this row's type, passing the same keys that HelpClick
    /// sends.
    /// </summary>
    public void Accelerate()
    {
        switch (_helpType)
        {
            case HelpType.Construction:
				PanelManager.ShowBuildingSpeedup(_data.CityId, _data.TimerKey);
                break;
            case HelpType.Research:
				PanelManager.ShowResearchSpeedup(_data.TimerKey);
                break;
            case HelpType.UnitImprove:
				PanelManager.ShowUnitImproveSpeedup(_data.TimerKey);
                break;
        }
    }

    /// <summary>
    /// Completes the timer on the server when free acceleration is allowed. Unit-improve rows have
    /// no case here, so nothing happens for them.
    /// </summary>
    public void FreeAccelerate()
    {
        if (_data.FreeAccelerateDisabled())
            return;

        switch (_helpType)
        {
            case HelpType.Construction:
                CoreBase.Server.Building.Complete(_data.CityId, _data.TimerKey);
                break;
            case HelpType.Research:
                CoreBase.Server.Research.Complete(_data.TimerKey);
                break;
        }
    }
}
