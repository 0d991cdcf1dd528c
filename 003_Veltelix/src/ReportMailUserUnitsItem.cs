/*
 * Binds one unit card of a battle report. The constructor stores the unit and optional override
 * counts, and CreateControls turns them into the Count and Lost strings the prefab shows through
 * its properties. A null unit yields only IsEmpty.
 */
using Data;
using EZData;
using UnityEngine;

/// <summary>
/// One unit card of a report: its picture, and the count (with the losses in the detailed view).
/// A null unit is an empty card that fills a row.
/// </summary>
public class ReportMailUserUnitsItem : DynamicControl
{
	private readonly BattleUnitData _unit;
	private readonly bool _attacker;
	private readonly bool _unitViewIsSimple;
	/// <summary>
	/// Negative values, including the default -1, mean the card uses the unit's own Total; zero or
	/// more replaces it.
	/// </summary>
	private readonly long _unitTotal;
	private readonly long _unitLost;
	private readonly bool _isMyUnit;

	private readonly Property<string> _privateCountProperty = new Property<string>();
	private readonly Property<string> _privateLostProperty = new Property<string>();
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	private readonly Property<bool> _privateIsEmptyProperty = new Property<bool>();

	public ReportMailUserUnitsItem(BattleUnitData unit, bool attacker, bool unitViewIsSimple, long unitTotal = -1, long unitLost = -1,
		bool isMyUnit = false, string prefabName = null)
		: base(string.IsNullOrEmpty(prefabName) ? "Mail/Report/Block/UserUnitsItem" : prefabName)
	{
		_unit = unit;
		_attacker = attacker;
		_unitViewIsSimple = unitViewIsSimple;
		_unitTotal = unitTotal;
		_unitLost = unitLost;
		_isMyUnit = isMyUnit;
	}

	public BattleUnitData Unit { get { return _unit; } }

	public Property<string> CountProperty { get { return _privateCountProperty; } }

	public string Count
	{
		get { return CountProperty.GetValue(); }
		set { CountProperty.SetValue(value); }
	}

	public Property<string> LostProperty { get { return _privateLostProperty; } }

	public string Lost
	{
		get { return LostProperty.GetValue(); }
		set { LostProperty.SetValue(value); }
	}

	public Property<Texture2D> IconProperty { get { return _privateIconProperty; } }

	public Property<bool> IsEmptyProperty { get { return _privateIsEmptyProperty; } }

	public bool IsEmpty
	{
		get { return IsEmptyProperty.GetValue(); }
		set { IsEmptyProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// IsEmpty is set before the null check, so an empty filler card still binds it as true and
		// leaves Count and Lost unset.
		IsEmpty = _unit == null;
		if (_unit == null)
			return;
		// A count given by the caller (merged allies) stands for the unit's own.
		long total = _unitTotal >= 0 ? _unitTotal : _unit.Total;
		// For example, unitLost -1 with _unit.Lost 40 gives lost 40, while unitLost 0 gives 0 even
		// if the unit lost some, so Lost stays empty.
		long lost = _unitLost >= 0 ? _unitLost : _unit.Lost;
		Count = Helper.FormatNumberWithSeparator(total);
		// Lost is a minus sign before the formatted count, left empty in the simple view and when
		// nothing was lost.
		Lost = _unitViewIsSimple || lost == 0 ? string.Empty : "-" + Helper.FormatNumberWithSeparator(lost);
	}
}
