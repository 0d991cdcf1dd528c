/*
 * Lists reinforcements in one of two modes. In city mode it reads the city's DefenceMarch, filters
 * entries by the assault flag, and refreshes on defence or building changes. In wonder mode it
 * asks the server for the defenders of the world location and reloads on wonder unit updates. Each
 * rebuild sorts the entries, fills the scroll with items and feeds totals into the summary control
 * held in _commonUnits. Item clicks are re-raised through Clicked, and Clean must run to drop the
 * global event subscriptions made in CreateControls.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Дочерний контрол посольства или дворца
/// </summary>
public class EmbassyClassListContent : DynamicControl
{
	protected Scroll _scroll;
	private DynamicControl _noBlock;
	private DynamicControl _content;
	protected readonly bool _showAssaultTeams;
	protected readonly bool _isWorldWonderPanel;
	private DynamicControl _commonUnits;
	private DynamicControl _block;
	/// <summary>
	/// Maximum reinforcement count from the embassy bonus, scaled by alliance research. It stays 0
	/// until UpdateCapacity finds the bonus.
	/// </summary>
	private int _embassyCapacity;

	public EmbassyClassListContent(bool showAssaultTeams = false, bool isWorldWonderPanel = false):base(null)
	{
		_showAssaultTeams = showAssaultTeams;
		_isWorldWonderPanel = isWorldWonderPanel;
	}

	public event ParameterHandler<ReinforceData> Clicked;

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;
		AddTopBorder();

		UpdateCapacity();

		AddSpacingBeforeCapacity();

		// начало блока
		if (_isWorldWonderPanel)
		{
                    // A Place_of_Power location gets the throne summary and any other wonder
                    // location gets the wonder summary. Both report clicks to
                    // CommonUnitsItemClickHandler.
                    if(this.Data.WorldLocation != null 
                        && this.Data.WorldLocation.Data != null
                        && this.Data.WorldLocation.Data.Type == LocationType.Place_of_Power)
                    {
                         _commonUnits = IoCSetup.Resolve<ThroneCommonUnitsContent>();
                        ((ThroneCommonUnitsContent)_commonUnits).ItemClicked += CommonUnitsItemClickHandler;
                    }
                    else
                    {
                        _commonUnits = IoCSetup.Resolve<WonderCommonUnitsContent>();
                        ((WonderCommonUnitsContent)_commonUnits).ItemClicked += CommonUnitsItemClickHandler;
                    }
		}
		else
		{
			_commonUnits = _showAssaultTeams ? (DynamicControl) new AssaultUnitsContent(null, Language.Embassy_Dialog.TotalForcesReadyForOnslaught) 
				: new ReinforcementUnitsContent(null, Language.Embassy_Dialog.TotalNumberOfForcesInReinforcements);
		}

		AddChild(_commonUnits);
		// Zero-height spacer passed as the anchor to AddChild when ToggleCommonUnits recreates the
		// summary control.
		_block = AddChild(new SpacingControl(0, 1));
		//Конец блока

		_scroll = AddChild<Scroll>();

		AddAfterScrollSpacing();

		_noBlock = AddChild(new NoBlock(Language.Embassy_Dialog.NoReinforcements), this);
		_noBlock.IsFlexibleHeight = true;
		_noBlock.Visible = false;

	    // City mode fills the list at once from local data. Wonder mode cannot build it until the
	    // server reply reaches DefendersRecieve.
	    if (_isWorldWonderPanel)
	    {
		    LoadDefences();
			CoreBase.Server.Alliance.WonderUpdate += WonderUpdateHandler;
		}
	    else
	    {
	        UpdateData();
            CoreBase.Game.MarchManager.DefenceChanged += DefenceChangedHandler;

            //Когда строим или улучшаем здание
            CoreBase.Game.BuildingManager.Changed += BuildingChanged;
        }

	}

	/// <summary>
	/// Uses only the first Embassy building found in the city. Example: a bonus of 100 with 15 from
	/// alliance research gives round(100 * 1.15) = 115. Math.Round rounds halves to even by
	/// default, so 52.5 becomes 52. With no building, level or bonus, the previous value is kept.
	/// </summary>
	protected void UpdateCapacity()
	{
	    List<BuildingData> embassy = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Embassy, Data.CityId);

	    if (embassy.Count > 0)
	    {
	        var buildingLevel = embassy[0].CurrentLevelBuilding;

	        if (buildingLevel != null)
	        {
	            Dictionary<DictionaryInfo.BuildingBonusType, double> bonuses = buildingLevel.Bonuses;

	            if (bonuses.ContainsKey(DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements))
	            {
					_embassyCapacity = (int) Math.Round(bonuses[DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements] * (1 + DataHelper.GetAllianceCityResearchValue(AllianceResearchType.IncreasingTheNumberOfReinforcements) * 0.01));
	            }
	        }
	    }
	}

	protected virtual void AddTopBorder()
	{
	}

	protected virtual void AddStartBlocksToScroll()
	{
	}

	protected virtual void AddAfterScrollSpacing()
	{
		AddChild(new VBorderSpacingControl(11));
	}

	protected virtual void AddSpacingBeforeCapacity()
	{
		AddChild(new SpacingControl(0, 15));
	}

	private void WonderUpdateHandler(WonderUpdateReason reason, LocationType locationType, Point point)
	{
		// Only unit changes at a World_Wonder location trigger a reload. Other reasons and
		// location types are ignored.
		if (reason != WonderUpdateReason.Units || locationType != LocationType.World_Wonder)
		{
			return;
		}

		LoadDefences();
	}

	private void LoadDefences()
	{
		// The one-shot handler is subscribed before the request is sent, so the reply cannot
		// arrive unhandled. DefendersRecieve removes it again.
		CoreBase.Server.Alliance.WonderDefendersListRecieve += DefendersRecieve;
		CoreBase.Server.Alliance.RequestWonderDefenders(Data.WorldLocation.Point);
	}

	private void DefendersRecieve(ReinforceEventData reinforce)
	{
		// Unsubscribes first so each request is handled once. A null Data means the control has
		// been cleaned, so the reply is dropped.
		CoreBase.Server.Alliance.WonderDefendersListRecieve -= DefendersRecieve;

		if (Data == null)
		{
			return;
		}

		// Stored under "reinforce" because UpdateData, PrepareCommonUnitsData and
		// CommonUnitsItemClickHandler all read the defenders from there.
		Data.Set("reinforce", reinforce);

		UpdateData();

		PrepareCommonUnitsData();
		if (_commonUnits != null)
		{
			_commonUnits.Update();
		}
	}

	/// <summary>
	/// Splits the survived counts by dictionary unit type: spies go into one total and every other
	/// type into the battle total. The reinforcement line shows entries against the wonder limit.
	/// For example, 3 entries with a limit of 10 give "3/10".
	/// </summary>
	private void PrepareCommonUnitsData()
	{
		long attackUnits = 0L, spyUnits = 0L;
		ReinforceEventData data = Data.Get<ReinforceEventData>("reinforce");
		List<BattleUnitData> units = data.TotalUnitsInWonder;

		foreach (BattleUnitData unit in units)
		{
			if (CoreBase.Game.Dictionary.Units[unit.Id].Type == UnitType.Spy)
			{
				spyUnits += unit.Survived;
			}
			else
			{
				attackUnits += unit.Survived;
			}
		}

		if (_commonUnits != null)
		{
			((WonderCommonUnitsContent) _commonUnits).SpyUnitsCount = Helper.FormatNumberWithSeparator(spyUnits);
			((WonderCommonUnitsContent) _commonUnits).BattleUnitsCount = Helper.FormatNumberWithSeparator(attackUnits);
			((WonderCommonUnitsContent) _commonUnits).ReinforcesCount = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(data.List.Count),
				(int) CoreBase.Game.Dictionary.GetConstant(CommonConstants.WonderMaxReinforcesCount));
		}
	}

	/// <summary>
	/// Unsubscribes along the same mode split as CreateControls. The defenders handler is removed
	/// in both modes in case a request is still pending.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Alliance.WonderDefendersListRecieve -= DefendersRecieve;

		if (_noBlock != null)
		{
			_noBlock.Clean();
		}
		_noBlock = null;

		if (_isWorldWonderPanel)
		{
			CoreBase.Server.Alliance.WonderUpdate -= WonderUpdateHandler;
			if (_commonUnits != null)
			{
				((WonderCommonUnitsContent)_commonUnits).ItemClicked -= CommonUnitsItemClickHandler;
			}
		}
		else
		{
            CoreBase.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
            CoreBase.Game.BuildingManager.Changed -= BuildingChanged;
		}

	}

	private void BuildingChanged(UpdateTypes v1, int v2, List<string> v3)
	{
		// Removals are ignored. On an add or update, capacity is recomputed and the summary
		// counter zeroed before UpdateData adds every entry's units again.
		if (v1 == UpdateTypes.Remove) return;

		UpdateCapacity();

		if (!_isWorldWonderPanel)
		{
			if (_showAssaultTeams)
			{
				((AssaultUnitsContent)_commonUnits).ResetCount();
			}
			else
			{
				((ReinforcementUnitsContent)_commonUnits).ResetCount();
			}
		}

		UpdateData();
	}
	
	private void UpdateData()
	{
		LockUpdate();

		_scroll.CleanChilds();

		AddStartBlocksToScroll();

		CityData cityData = Data.City;

		List<ReinforceData> defences = new List<ReinforceData>();

	    if (_isWorldWonderPanel == false)
	    {
	        foreach (KeyValuePair<string, ReinforceData> reinforceData in cityData.DefenceMarch)
	        {
	            // Keeps only entries whose IsAssaultTeam matches the panel mode, so the assault
	            // and reinforcement panels split one DefenceMarch between them.
	            if (_showAssaultTeams != reinforceData.Value.IsAssaultTeam)
	            {
	                continue;
	            }

	            defences.Add(reinforceData.Value);
	        }
	    }
	    else
	    {
	        // This is the stored list itself, so the sort below also reorders the data kept under
	        // "reinforce".
	        defences = Data.Get<ReinforceEventData>("reinforce").List;
	    }

	    // Entries without a User come first, and the rest are ordered by descending PowerTotal.
	    // Example: with a at 500 and b at 800, 800 - 500 > 0 returns 1, which places 800 ahead.
	    defences.Sort((a,b) =>
	    {
            if (a.User == null && b.User == null)
            {
                return 0;
            }
            if (a.User == null)
            {
                return - 1;
            }
            if (b.User == null)
            {
                return 1;
            }
            return b.User.PowerTotal - a.User.PowerTotal > 0 ? 1 : -1;

        });


	    for (var i = 0; i < defences.Count; i++)
		{
			AddDefence(defences[i]);
		}

		// In city mode the summary is hidden when the list is empty. In wonder mode
		// ToggleCommonUnits destroys or recreates it instead. The scroll and the empty-state block
		// are set to opposite states.
		if (!_isWorldWonderPanel)
		{
			_commonUnits.Visible = defences.Count != 0;
		}

		_scroll.Visible = defences.Count != 0;
		_noBlock.Visible = defences.Count == 0;

		if (_isWorldWonderPanel)
		{
			ToggleCommonUnits(defences.Count == 0);
		}

		LockUpdate(false);
	}

	/// <summary>
	/// Hiding detaches the click handler, cleans the control and nulls the field. Showing creates a
	/// WonderCommonUnitsContent only when none exists, so repeated calls do not stack controls.
	/// </summary>
	private void ToggleCommonUnits(bool hide)
	{
		if (hide)
		{
			if (_commonUnits != null)
			{
				((WonderCommonUnitsContent)_commonUnits).ItemClicked -= CommonUnitsItemClickHandler;
				_commonUnits.Clean();
				_commonUnits = null;
			}
		}
		else
		{
			if (_commonUnits == null)
			{
				_commonUnits = IoCSetup.Resolve<WonderCommonUnitsContent>();
				AddChild(_commonUnits, _block);
				((WonderCommonUnitsContent)_commonUnits).ItemClicked += CommonUnitsItemClickHandler;
			}
		}
	}

	private void AddDefence(ReinforceData defence)
	{
		// The summary accumulates each entry's survived units. UpdateBlock adds rather than sets,
		// which is why the change handlers call ResetCount before rebuilding.
		if (!_isWorldWonderPanel)
		{
			if (_showAssaultTeams)
			{
				((AssaultUnitsContent) _commonUnits).UpdateBlock(defence.SurvivedUnitCount);
			}
			else
			{
				((ReinforcementUnitsContent)_commonUnits).UpdateBlock(defence.SurvivedUnitCount, _embassyCapacity);
			}
		}

	    EmbassyClassListItem item = IoCSetup.Resolve<EmbassyClassListItem>(defence, _isWorldWonderPanel);

        item.Clicked += ClickedHandler;

		_scroll.AddChild(item);
	}

	private void ClickedHandler(ReinforceData reinforce)
	{
		if(Clicked != null)
		{
			Clicked.Invoke(reinforce);
		}
	}

	/// <summary>
	/// Zeroes the summary counter, rebuilds the list and refreshes the scroll after a defence
	/// change.
	/// </summary>
	private void DefenceChangedHandler(UpdateTypes type, int cityId, List<string> list)
	{
		if (!_isWorldWonderPanel)
		{
			if (_showAssaultTeams)
			{
				((AssaultUnitsContent)_commonUnits).ResetCount();
			}
			else
			{
				((ReinforcementUnitsContent)_commonUnits).ResetCount();
			}
		}

		UpdateData();

		if (_scroll != null)
		{
			_scroll.Update();
		}
	}

	private void CommonUnitsItemClickHandler()
	{
		// Nothing opens until the server reply has stored the defenders data.
		if (Data == null || Data.Get<ReinforceEventData>("reinforce") == null)
		{
			return;
		}

		ReinforceEventData reinforce = Data.Get<ReinforceEventData>("reinforce");
		PanelManager.OpenEmbassyReinforceDetails(reinforce, false, isWonderPanel: true, withTop: false);
	}
}
