/*
 * Base class for statistic helpers that turns numbers into rows. Its methods resolve controls
 * through IoCSetup, attach them to a parent and format numbers with FormatValue. The group-bound
 * row methods take their row index from the group's ColorCounter and advance it, and CreateValue
 * and CreateCheckbox also bump the group's Counter.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle;
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;
using UnityEngine;
using ValueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo;

public abstract class CityStatisticHelper
{
	/// <summary>
	/// Value text is produced only when a ValueInfo is given; otherwise the head starts with null
	/// value text, and callers set Value later.
	/// </summary>
	public virtual DetailTownStatisticHead CreateHead(DynamicControl parent, string caption, double value = 0, ValueInfo valueInfo = null, string prefabName = null) {
		DetailTownStatisticHead head;
		if (!string.IsNullOrEmpty(prefabName)) {
			head = IoCSetup.Resolve<DetailTownStatisticHead>(caption, valueInfo == null ? null : FormatValue(value, valueInfo), prefabName);
		} else {
			head = IoCSetup.Resolve<DetailTownStatisticHead>(caption, valueInfo == null ? null : FormatValue(value, valueInfo));
		}
		parent.AddChild(head);
		return head;
	}

	/// <summary>
	/// This takes an explicit index and changes neither group counter; when plus is false, the
	/// value is negated before formatting.
	/// </summary>
	public DetailTownStatisticValue CreateValueWithoutGroup(DynamicControl parent, int index, string caption, double value, ValueInfo valueInfo, string detail = null, bool plus = true) {
		value *= plus ? 1 : -1;
		var countValue = IoCSetup.Resolve<DetailTownStatisticValue>(index, caption, FormatValue(value, valueInfo), detail);
		parent.AddChild(countValue);
		return countValue;
	}

	public virtual DetailTownStatisticValue CreateValue(DetailTownStatisticsGroup parent, string caption, double value, ValueInfo valueInfo, string detail = null) {
		var countValue = IoCSetup.Resolve<DetailTownStatisticValue>(parent.ColorCounter++, caption, FormatValue(value, valueInfo), detail);
		parent.AddChild(countValue);
		parent.Counter++;
		return countValue;
	}

	/// <summary>
	/// This applies the sign, shows the row, adds it to headValue and returns the new total; for
	/// example, headValue 100, value 30 and plus false show -30 and return 70.
	/// </summary>
	public double CreateValue(DetailTownStatisticsGroup group, string caption, double value, ValueInfo valueInfo, double headValue, bool plus = true, string detail = null) {
		value *= plus ? 1 : -1;
		headValue += value;
		CreateValue(group, caption, value, valueInfo, detail);
		return headValue;
	}

	public virtual DetailTownStatisticCheckbox CreateCheckbox(DetailTownStatisticsGroup parent, string caption, bool value, string detail = null) {
		var countValue = IoCSetup.Resolve<DetailTownStatisticCheckbox>(parent.ColorCounter++, caption, value, detail);
		parent.AddChild(countValue);
		parent.Counter++;
		return countValue;
	}

	/// <summary>
	/// This uses up a ColorCounter index but does not bump Counter, unlike the value and checkbox
	/// rows.
	/// </summary>
	public DetailTownStatisticValue CreateHead2(DetailTownStatisticsGroup parent, string caption, string value, string detail = null) {
		var countValue = IoCSetup.Resolve<DetailTownStatisticValue>(parent.ColorCounter++, caption, value, detail);
		countValue.TextAlpha = 0.6f;
		countValue.IsHeader2 = true;
		parent.AddChild(countValue);
		return countValue;
	}

	/// <summary>
	/// A non-zero value whose sign does not match the style is wrapped in NGUI red color markup.
	/// With IsPositive true, -5 is red and 5 is plain; with IsPositive false, 5 is red and -5 is
	/// plain. Values near zero are never red.
	/// </summary>
	public virtual string FormatValue(double value, ValueInfo valueInfo) {
		if (Mathf.Approximately((float)value, 0) || !((value < 0) ^ !valueInfo.IsPositive))
			return valueInfo.ToString(value, false);
		else
			return string.Format("[{0}]{1}[-]", "ff0000", valueInfo.ToString(value, false));
	}
}
