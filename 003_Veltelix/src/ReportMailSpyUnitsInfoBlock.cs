/*
 * Builds the unit grid of a spy report for the defending side. The grid has rows of up to
 * lineCount ReportMailUserUnitsItem entries, plus a survivors summary line. AddUnits picks the
 * unit list: the battle's full defender list if it has one, otherwise the defender's own units
 * merged with the reinforcements. It then merges reinforcement counts per unit type, skips fully
 * lost types and accumulates _total and _lost, which UpdateTexts turns into MessageLost.
 * AddEmptyUnits pads the last row with placeholders, and CreateControls resets the totals first
 * because AddUnits only adds to them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

public class ReportMailSpyUnitsInfoBlock : ReportMailBattlePartyBlock
{
	/// <summary>
	/// lineCount is the number of unit items per row; the attacker flag and prefab name go to the
	/// base block.
	/// </summary>
	public ReportMailSpyUnitsInfoBlock(bool attacker,int lineCount, string prefabName = "UserUnits") : base(attacker, prefabName)
	{
		_lineCount = lineCount;
	}

	/// <summary>
	/// Backing EZData property for the survivors text; MessageLostProperty exposes it for binding,
	/// and MessageLost reads and writes through it.
	/// </summary>
	private readonly EZData.Property<string> _privateMessageLostProperty = new EZData.Property<string>();

	public Property<string> MessageLostProperty
	{
		get
		{
			return _privateMessageLostProperty;
		}
	}

	public string MessageLost
	{
		get
		{
			return MessageLostProperty.GetValue();
		}
		set
		{
			MessageLostProperty.SetValue(value);
		}
	}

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
			// Width is left at 0 and height is the measured content height plus 124, so content
			// 300 high gives a preferred size of (0, 424).
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			return new Point(Mathf.RoundToInt(0), Mathf.RoundToInt(bounds.size.y)+104+20);
		}
	}

	private readonly int _lineCount;

	private long _total;

	private long _lost;

	private List<BattleUnitData> _units;

	/// <summary>
	/// Number of real unit items shown, as returned by AddUnits; placeholders are not counted.
	/// </summary>
	protected int unitsCount;

	protected override void CreateControls()
	{
		base.CreateControls();
		_layoutType = LayoutType.Vertical;
		// AddUnits only adds to these fields, so they are zeroed first; otherwise a second
		// CreateControls run would count every unit twice.
		_total = 0;
		_lost = 0;
		unitsCount = AddUnits();
		UpdateTexts(unitsCount, _lost, _total);
		Update();
	}

	/// <summary>
	/// Survivors are total minus lost, so total 1200 and lost 200 show 1000 inside NGUI colour
	/// tags. With total 0 the no-forces text is shown instead. Derived blocks can override the
	/// wording.
	/// </summary>
	protected virtual string GetMessageLostText(long total, long lost)
	{
		return total > 0
				? string.Format("[E4BB5A]{0}:[-] [ffcf0f]{1}[-]", Language.ReportsMoreDetailed_Dialogs.Total, (total - lost).FormatNumberWithSeparator())
				: "[E4BB5A]" + Language.ReportsMoreDetailed_Dialogs.NoForces + "[-]";
	}

	private int AddUnits()
	{
		var battle = Battle;
		var unitRow = 0;
		HorizontalLayout currentLine = CreateLine();
		int allCount = 0;

		// Maps each unit type appended from a reinforcement to that reinforcement's index; it
		// stays empty unless AddReinforceUnits runs.
		var defenderUnits = new Dictionary<UnitId, int>(EnumComparer.UnitId);

        var hasAllDefenders = battle.HasAllDefendersUnits;
        if (hasAllDefenders)
        {
            // The battle's full defender list is used as is, so the Sort below reorders that list
            // in place.
            _units = battle.AllDefendersUnits;
        }
        else
        {
            _units = new List<BattleUnitData>();
            foreach (var unitData in Mail.Battle.Defender.Units.List)
            {
                _units.Add(unitData);
            }
            // Only a defense result with reinforcements merges them, appending the unit types the
            // defender lacks.
            if (battle.ResultType == BattleResultType.Defense && battle.Reinforces.Count > 0)
            {
                defenderUnits = AddReinforceUnits(_units);
            }            
        }

        _units.Sort((it1, it2) => it1.Id.CompareTo(it2.Id));

		// _total and _lost take in every unit, including types skipped below because all of them
		// were lost.
		foreach (var unitData in _units)
		{
			_total += unitData.Total;
			_lost += unitData.Lost;

            var total = unitData.Total; 
            var lost = unitData.Lost;

            // From each reinforcement, adds the first entry with the same unit Id, unless this row
            // was itself appended from that reinforcement, which would count it twice. Example: a
            // defender type of 10 with 2 lost, plus reinforcement 0 with 5 and 1 lost, gives a row
            // of 15 and 3.
            if (!hasAllDefenders && battle.ResultType == BattleResultType.Defense && battle.Reinforces.Count > 0)
            {
                for (var i = 0; i < battle.Reinforces.Count; i++)
                {
                    foreach (var unit in battle.Reinforces[i].Units.List)
                    {
                        if (unitData.Id == unit.Id)
                        {
                            if (!defenderUnits.ContainsKey(unit.Id) || defenderUnits[unit.Id] != i)
                            {
                                _total += unit.Total;
                                _lost += unit.Lost;
                                total += unit.Total;
                                lost += unit.Lost;
                                break;
                            }
                        }
                    }
                }
            }

            // A type with every unit lost, or with none at all, gets no item but still counts in
            // the totals.
            if (total == lost)
            {
                continue;
            }

			// Starts a new row once the current one holds _lineCount items.
			if (unitRow >= _lineCount)
			{
				currentLine = CreateLine();
				unitRow = 0;
			}

		    // mine is true when the side this block shows belongs to the current player.
		    bool mine = false;
		    if (_attacker)
		        mine = battle.Attacker.User.Id == CoreBase.Game.User.Id;
            else
		        mine = battle.Defender.User.Id == CoreBase.Game.User.Id;

            currentLine.AddChild<ReportMailUserUnitsItem>(IoCSetup.Resolve<ReportMailUserUnitsItem>(unitData, _attacker, true, total, lost, mine));
			unitRow++;
			allCount++;
		}
		// unitRow is passed as the fill count of the partly filled last row, so padding continues
		// that row.
		AddEmptyUnits(allCount, unitRow, currentLine);
		return allCount;
	}

	/// <summary>
	/// Appends to units every reinforcement entry whose unit type is not already in the list,
	/// recording the index of the reinforcement it came from. Because the list grows as the loop
	/// runs, a type shared by two reinforcements is appended only from the first one, say index 0.
	/// The second one's counts are merged later in AddUnits.
	/// </summary>
	private Dictionary<UnitId, int> AddReinforceUnits(List<BattleUnitData> units)
	{
        var defenderUnits = new Dictionary<UnitId, int>(EnumComparer.UnitId);
        if (Battle == null)
        {
            return defenderUnits;
        }

        int reinforceIndex = 0;

		foreach (var reinforce in Battle.Reinforces)
		{
			foreach (var unitData in reinforce.Units.List)
			{
				bool add = false;
				foreach (var unit in units)
				{
					if (unitData.Unit.Id == unit.Unit.Id)
					{
						add = true;
						break;
					}
				}
				if (!add)
				{
                    defenderUnits[unitData.Id] = reinforceIndex;
                    units.Add(unitData);
				}
			}
            reinforceIndex++;
        }

        return defenderUnits;
	}

	private void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
	{
		// One row or less is not padded; more is padded up to a multiple of _lineCount, so 6 units
		// at 4 per row get 2 placeholders.
		if (unitsCount <= _lineCount)
		{
			return;
		}
		var itemsCount = unitsCount;

		while (itemsCount % _lineCount != 0)
		{
			itemsCount++;
		}
		for (int i = 0; i < itemsCount - unitsCount; i++)
		{
			if (added >= _lineCount)
			{
				layout = CreateLine();
				added = 0;
			}
		    // Later checks override earlier ones: a loot report sets mine only for the attacker's
		    // own view, and a reinforce report always sets it.
		    bool mine = false;
            if (Battle != null)
            {
                if(_attacker)
                 mine = Battle.Attacker.User.Id == CoreBase.Game.User.Id;
                else
                 mine = Battle.Defender.User.Id == CoreBase.Game.User.Id;
            }
            if (Loot != null)
            {
                mine = _attacker && Loot.Attacker.User.Id == CoreBase.Game.User.Id;
            }
            if (Reinforce != null)
            {
                mine = true;
            }
            // Placeholders pass a null unit and -1 counts.
            layout.AddChild<ReportMailUserUnitsItem>(IoCSetup.Resolve<ReportMailUserUnitsItem>(null, _attacker, true, -1, -1, mine));
			added++;
		}
	}

	private void UpdateTexts(int unitsCount, long lost, long total)
	{
		ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;
		Message = string.Empty;
		ActionText = Language.ReportsMoreDetailed_Dialogs.Forces;
		MessageLost = GetMessageLostText(total, lost);
	}

	/// <summary>
	/// Each row is a centred horizontal layout added as a child of this block.
	/// </summary>
	private HorizontalLayout CreateLine()
	{
		var layoutAutoAdd = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
		AddChild(layoutAutoAdd);
		return layoutAutoAdd;
	}
}
