/*
 * Shows one party's details in a battle report: avatar, name, position and power, the hero with
 * level and experience bar, and the units as a grid of three items per row. With null data, the
 * constructor picks the empty prefab and CreateControls stops after the base setup.
 * ContentTransform and PreferableSize then fall back to the base block. Otherwise CreateControls
 * fills the bindable properties, AddUnits lays out the units filtered by report type, and
 * AddEmptyUnits pads the last row. PreferableSize counts units with the same type filter to derive
 * the block's height.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class UserAttackersDetails : ReportMailBattlePartyBlock
{
	/// <summary>
	/// Party shown by this block; null selects the empty prefab and skips all content creation.
	/// </summary>
	private readonly BattlePartyData _data;

	/// <summary>
	/// The prefab name depends on whether data was given; the victory flag is stored on Victory
	/// before any content is built.
	/// </summary>
	public UserAttackersDetails(bool attacker, bool victory, BattlePartyData data) : base(attacker, data != null ? "UserAttackersDetails" : "UserAttackersDetailsEmpty")
	{
		_data = data;
		Victory = victory;
	}

	/// <summary>
	/// Each bindable value below pairs a private EZData.Property, exposed through its ...Property
	/// getter, with a plain property that reads and writes through it.
	/// </summary>
	private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();

    public Property<int> LevelProperty
    {
      get
      {
        return this._privateLevelProperty;
      }
    }

    public int Level
    {
      get
      {
        return this.LevelProperty.GetValue();
      }
      set
      {
        this.LevelProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateXpLabelProperty = new EZData.Property<string>();

    public Property<string> XpLabelProperty
    {
      get
      {
        return this._privateXpLabelProperty;
      }
    }

    public string XpLabel
    {
      get
      {
        return this.XpLabelProperty.GetValue();
      }
      set
      {
        this.XpLabelProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateXpProperty = new EZData.Property<string>();

    public Property<string> XpProperty
    {
      get
      {
        return this._privateXpProperty;
      }
    }

    public string Xp
    {
      get
      {
        return this.XpProperty.GetValue();
      }
      set
      {
        this.XpProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<int> _privateReinforceCountProperty = new EZData.Property<int>();

    public Property<int> ReinforceCountProperty
    {
      get
      {
        return this._privateReinforceCountProperty;
      }
    }

    public int ReinforceCount
    {
      get
      {
        return this.ReinforceCountProperty.GetValue();
      }
      set
      {
        this.ReinforceCountProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateHeroCaptionTextProperty = new EZData.Property<string>();

    public Property<string> HeroCaptionTextProperty
    {
      get
      {
        return this._privateHeroCaptionTextProperty;
      }
    }

    public string HeroCaptionText
    {
      get
      {
        return this.HeroCaptionTextProperty.GetValue();
      }
      set
      {
        this.HeroCaptionTextProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateHeroNameProperty = new EZData.Property<string>();

    public Property<string> HeroNameProperty
    {
      get
      {
        return this._privateHeroNameProperty;
      }
    }

    public string HeroName
    {
      get
      {
        return this.HeroNameProperty.GetValue();
      }
      set
      {
        this.HeroNameProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<bool> _privateHeroExistsProperty = new EZData.Property<bool>();

    public Property<bool> HeroExistsProperty
    {
      get
      {
        return this._privateHeroExistsProperty;
      }
    }

    public bool HeroExists
    {
      get
      {
        return this.HeroExistsProperty.GetValue();
      }
      set
      {
        this.HeroExistsProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<int> _privateHeroLevelProperty = new EZData.Property<int>();

    public Property<int> HeroLevelProperty
    {
      get
      {
        return this._privateHeroLevelProperty;
      }
    }

    public int HeroLevel
    {
      get
      {
        return this.HeroLevelProperty.GetValue();
      }
      set
      {
        this.HeroLevelProperty.SetValue(value);
      }
    }

    /// <summary>
    /// Fill of the experience bar, set in CreateControls as Xp divided by the level's maximum; the
    /// second bar value is set to 0 there.
    /// </summary>
    private readonly EZData.Property<float> _privateScrollValueFirstProperty = new EZData.Property<float>();

    public Property<float> ScrollValueFirstProperty
    {
      get
      {
        return this._privateScrollValueFirstProperty;
      }
    }

    public float ScrollValueFirst
    {
      get
      {
        return this.ScrollValueFirstProperty.GetValue();
      }
      set
      {
        this.ScrollValueFirstProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<float> _privateScrollValueSecondProperty = new EZData.Property<float>();

    public Property<float> ScrollValueSecondProperty
    {
      get
      {
        return this._privateScrollValueSecondProperty;
      }
    }

    public float ScrollValueSecond
    {
      get
      {
        return this.ScrollValueSecondProperty.GetValue();
      }
      set
      {
        this.ScrollValueSecondProperty.SetValue(value);
      }
    }

    /// <summary>
    /// Labels for the current and next hero level; at the last level the first one is empty.
    /// </summary>
    private readonly EZData.Property<string> _privateLevelFirstProperty = new EZData.Property<string>();

    public Property<string> LevelFirstProperty
    {
      get
      {
        return this._privateLevelFirstProperty;
      }
    }

    public string LevelFirst
    {
      get
      {
        return this.LevelFirstProperty.GetValue();
      }
      set
      {
        this.LevelFirstProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateLevelSecondProperty = new EZData.Property<string>();

    public Property<string> LevelSecondProperty
    {
      get
      {
        return this._privateLevelSecondProperty;
      }
    }

    public string LevelSecond
    {
      get
      {
        return this.LevelSecondProperty.GetValue();
      }
      set
      {
        this.LevelSecondProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateUnitsCaptionProperty = new EZData.Property<string>();

    public Property<string> UnitsCaptionProperty
    {
      get
      {
        return this._privateUnitsCaptionProperty;
      }
    }

    public string UnitsCaption
    {
      get
      {
        return this.UnitsCaptionProperty.GetValue();
      }
      set
      {
        this.UnitsCaptionProperty.SetValue(value);
      }
    }

    /// <summary>
    /// True when AddUnits added no unit item to the grid.
    /// </summary>
    private readonly EZData.Property<bool> _privateNoLossesProperty = new EZData.Property<bool>();

    public Property<bool> NoLossesProperty
    {
      get
      {
        return this._privateNoLossesProperty;
      }
    }

    public bool NoLosses
    {
      get
      {
        return this.NoLossesProperty.GetValue();
      }
      set
      {
        this.NoLossesProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<string> _privateLostTextProperty = new EZData.Property<string>();

    public Property<string> LostTextProperty
    {
      get
      {
        return this._privateLostTextProperty;
      }
    }

    public string LostText
    {
      get
      {
        return this.LostTextProperty.GetValue();
      }
      set
      {
        this.LostTextProperty.SetValue(value);
      }
    }

    private readonly EZData.Property<bool> _privateFantomVisibleProperty = new EZData.Property<bool>();

    public Property<bool> FantomVisibleProperty
    {
      get
      {
        return this._privateFantomVisibleProperty;
      }
    }

    public bool FantomVisible
    {
      get
      {
        return this.FantomVisibleProperty.GetValue();
      }
      set
      {
        this.FantomVisibleProperty.SetValue(value);
      }
    }

	public override Transform ContentTransform
	{
		get
		{
			// Without data, the empty prefab uses the base block's transform; with data, items go
			// under the "childs" child.
			if (_data == null)
			{
				return base.ContentTransform;
			}
			return Find("childs");
		}
	}

	public override Point PreferableSize
	{
		get
		{
			if (_data == null)
			{
				return base.PreferableSize;
			}
			List<BattleUnitData> units = _data.Units.List;
			// With a null unit list, the block takes only its fixed width of 368 and no height.
			if (units == null)
			{
				return new Point(368, 0);
			}
			var size = 0;
			// Counts units with the same filter as AddUnits: spy reports keep only spies, battle
			// and border reports drop spies, and other report types keep every unit. Without a
			// battle, every unit counts.
			if (Battle != null)
			{
				foreach (var battleUnitData in units)
				{
					if (Battle.Type == BattleMailType.SpyAttackerIntelligenceReport || Battle.Type == BattleMailType.SpyDefenderIntelligenceReport)
					{
						if (battleUnitData.Unit.Type != UnitType.Spy)
						{
							continue;
						}
					}
					if (Battle.Type == BattleMailType.AttackerBattleReport || Battle.Type == BattleMailType.DefenderBattleReport)
					{
						if (battleUnitData.Unit.Type == UnitType.Spy)
						{
							continue;
						}
					}
					if (Battle.Type == BattleMailType.BorderAttackerBattleReport && battleUnitData.Unit.Type == UnitType.Spy)
					{
						continue;
					}
					if (Battle.Type == BattleMailType.BorderDefenderBattleReport && battleUnitData.Unit.Type == UnitType.Spy)
					{
						continue;
					}
					size++;
				}
			}
			else
			{
				size = units.Count;
			}

			// Rows round up, so 7 units give 3 rows and a height of 3*166+462 = 960; with no units
			// the height is a fixed 492.
			var rows = size/3;
			if (size%3 != 0)
			{
				rows++;
			}
			if (size == 0)
			{
				return new Point(368, rows*166 + 492);
			}
			return new Point(368, rows*166 + 462);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if (_data == null)
		{
			return;
		}
		// _user supplies the name, position and power set at the end of this method.
		_user = _data.User;
        ActionText = Language.ReportsMoreDetailed_Dialogs.Attacked;
		UnitsCaption = Language.ReportsMoreDetailed_Dialogs.Losses;
		AddAvatar();
		HeroCaptionText = Language.ReportsMoreDetailed_Dialogs.Hero;
		HeroExists = _data.Hero != null;
		// ShowPict is true only when this party is the current player.
		ShowPict = _data.User.Id == CoreBase.Game.User.Id;
		
		Human = new HeroDataProvider(_data.Hero);

		if (HeroExists)
		{
			Human = new HeroDataProvider(_data.Hero);
			AddHeroAvatar();
			FantomVisible = IsFantomVisible();
			HeroName = Human.Name;
			HeroLevel = Human.Level;
			XpLabel = Language.Common.Experience;
			// Shows current experience followed by the gain in brackets, for example 300(50).
			Xp = Human.Xp + "("+Human.ReceiveXp+")";
			var dictHeroLevel = CoreBase.Game.Dictionary.HeroLevels;
			// At max level the current Xp is used as the maximum, so the bar reads full; otherwise
			// Xp 300 of MaxXp 1200 gives 0.25.
			var maxXp = !Human.IsMaxLevel ? Human.MaxXp : Human.Xp;
			ScrollValueFirst = Human.Xp/(float) maxXp;
			ScrollValueSecond = 0;
			// While a next level exists, the labels show the current and next level. Otherwise
			// only the second label is filled, with the count of entries in the hero level
			// dictionary.
			if (Human.Level + 1 < Human.LevelsCount)
			{
				LevelFirst = Language.ReportsMoreDetailed_Dialogs.Level + Human.Level;
				LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level +  ( Human.Level + 1);
			}
			else
			{
				LevelFirst = string.Empty;
				LevelSecond = Language.ReportsMoreDetailed_Dialogs.Level + dictHeroLevel.Count;
			}
		}
		else
		{
			// Without a hero, the hero fields stay unset and Message carries the missing-hero
			// text.
			Message = Language.ReportsMoreDetailed_Dialogs.HeroIsMissing;
		}

		Nickname                = DataHelper.GetUserName(_user);
        this.Position           = _user.Location.Point;
        PowerLabel              = Language.Stronghold_Dialog.Power;
        Power                   = _user.PowerTotal.FormatNumberWithSeparator();
        // Units are added after every text property is set, and Update runs last.
        AddUnits();
        Update();
	}

	private void AddUnits()
	{
		List<BattleUnitData> units = _data.Units.List;
		// Sorts the party's own list in place by losses, smallest first, so the order of the
		// data's unit list changes too.
		units.Sort((it1, it2) => it1.Lost.CompareTo(it2.Lost));
		var nUnitRow = 0;
		HorizontalLayout currentLine = CreateLine();
		var allCount = 0;
		foreach (BattleUnitData unit in units)
		{
			// Same report-type filter as PreferableSize; without a battle no unit is filtered out.
			if (Battle != null)
			{
				if (Battle.Type == BattleMailType.SpyAttackerIntelligenceReport || Battle.Type == BattleMailType.SpyDefenderIntelligenceReport)
				{
					if (unit.Unit.Type != UnitType.Spy)
					{
						continue;
					}
				}
				if (Battle.Type == BattleMailType.AttackerBattleReport || Battle.Type == BattleMailType.DefenderBattleReport)
				{
					if (unit.Unit.Type == UnitType.Spy)
					{
						continue;
					}
				}
				if (Battle.Type == BattleMailType.BorderAttackerBattleReport && unit.Unit.Type == UnitType.Spy)
				{
					continue;
				}
				if (Battle.Type == BattleMailType.BorderDefenderBattleReport && unit.Unit.Type == UnitType.Spy)
				{
					continue;
				}
			}

			// Starts a new row once three items have been added to the current one; nUnitRow
			// counts only added items.
			if (nUnitRow >= 3)
			{
				currentLine = CreateLine();
				nUnitRow = 0;
			}
			// Units with neither a total nor a loss are left out of the grid and of allCount.
			if (unit != null && unit.Total == 0 && unit.Lost == 0)
			{
				continue;
			}
			// Items here get -1 counts and mine false, unlike the spy units block, which passes
			// merged counts and the player check.
			currentLine.AddChild<ReportMailUserUnitsItem>(IoCSetup.Resolve<ReportMailUserUnitsItem>(unit, _attacker, true, -1, -1, false));
			nUnitRow++;
			allCount++;
		}
		// LostText is set in every case, and NoLosses tells whether the grid stayed empty.
		NoLosses = allCount == 0;
		LostText = Language.ReportsMoreDetailed_Dialogs.NoLosses;
		AddEmptyUnits(allCount, nUnitRow, currentLine);
	}

	private void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
	{
		// Pads up to a multiple of 3 with no minimum: 4 items give 2 placeholders, while 3 or 0
		// give none.
		var itemsCount = unitsCount;

		while (itemsCount % 3 != 0)
		{
			itemsCount++;
		}
		for (int i = 0; i < itemsCount - unitsCount; i++)
		{
			if (added >= 3)
			{
				layout = CreateLine();
				added = 0;
			}
			// Placeholders pass a null unit, -1 counts and mine true.
			layout.AddChild<ReportMailUserUnitsItem>(IoCSetup.Resolve<ReportMailUserUnitsItem>(null, _attacker, true, -1, -1, true));
			added++;
		}
	}

	/// <summary>
	/// Each row is a centred horizontal layout added directly to this block.
	/// </summary>
	private HorizontalLayout CreateLine()
	{
		var layoutAutoAdd = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
		AddChild(layoutAutoAdd);
		return layoutAutoAdd;
	}
}
