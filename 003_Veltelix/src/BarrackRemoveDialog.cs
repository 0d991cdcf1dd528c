/*
 * Confirmation for removing a number of one unit type from the current city. BarrackRemoveControl
 * shows unit name, tier, tier icon, image and count, and cleans itself if the city has none of
 * that unit. It steps back when the unit disappears from the city or its count drops below the
 * amount being removed. Its confirm button runs an action passed in through the data.
 * BarrackRemoveDialog only supplies the shaded empty prefab.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using UnityEngine;

public class BarrackRemoveControl : BaseBlock
{
	private readonly DictionaryInfo.Unit _unit;
	/// <summary>
	/// Number of units to remove. It is shown in the count label and compared against the city's
	/// stock in UnitsUpdated.
	/// </summary>
	private readonly long _count;
	private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();
	private readonly Property<string> _privateUnitNameTextProperty = new Property<string>();
	private readonly Property<string> _privateUnitsNumberTextProperty = new Property<string>();
	private readonly Property<string> _privateRedButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateGreyButtonTextProperty = new Property<string>();
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	private readonly Property<string> _privateTierProperty = new Property<string>();
	private readonly Property<string> _privateTierIconProperty = new Property<string>();
	public BarrackRemoveControl(UnitId unitId, long count)
		: base("BuildingsPanel/Barrack/BarrackUnitRemove")
	{
		_unit = CoreBase.Game.Dictionary.Units[unitId];
		_count = count;
		if (_unit == null)
		{
			Clean();
		}
	}

	public Property<string> DescriptionTextProperty
	{
		get
		{
			return this._privateDescriptionTextProperty;
		}
	}

	public string DescriptionText
	{
		get
		{
			return DescriptionTextProperty.GetValue();
		}
		set
		{
			DescriptionTextProperty.SetValue(value);
		}
	}

	public Property<string> UnitNameTextProperty
	{
		get
		{
			return this._privateUnitNameTextProperty;
		}
	}

	public string UnitNameText
	{
		get
		{
			return UnitNameTextProperty.GetValue();
		}
		set
		{
			UnitNameTextProperty.SetValue(value);
		}
	}

	public Property<string> UnitsNumberTextProperty
	{
		get
		{
			return this._privateUnitsNumberTextProperty;
		}
	}

	public string UnitsNumberText
	{
		get
		{
			return UnitsNumberTextProperty.GetValue();
		}
		set
		{
			UnitsNumberTextProperty.SetValue(value);
		}
	}

	public Property<string> RedButtonTextProperty
	{
		get
		{
			return this._privateRedButtonTextProperty;
		}
	}

	public string RedButtonText
	{
		get
		{
			return RedButtonTextProperty.GetValue();
		}
		set
		{
			RedButtonTextProperty.SetValue(value);
		}
	}

	public Property<string> GreyButtonTextProperty
	{
		get
		{
			return this._privateGreyButtonTextProperty;
		}
	}

	public string GreyButtonText
	{
		get
		{
			return GreyButtonTextProperty.GetValue();
		}
		set
		{
			GreyButtonTextProperty.SetValue(value);
		}
	}

	public Property<Texture2D> ImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}

	public Property<string> TierProperty
	{
		get
		{
			return this._privateTierProperty;
		}
	}

	public string Tier
	{
		get
		{
			return TierProperty.GetValue();
		}
		set
		{
			TierProperty.SetValue(value);
		}
	}

	public Property<string> TierIconProperty
	{
		get
		{
			return this._privateTierIconProperty;
		}
	}

	public string TierIcon
	{
		get
		{
			return TierIconProperty.GetValue();
		}
		set
		{
			TierIconProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Returns the tier's integer value as text; virtual so subclasses can change the label.
	/// </summary>
	protected virtual string GetTierName(UnitTier tier)
	{
		return ((int)tier).ToString();
	}

	/// <summary>
	/// When the current city holds none of this unit, the control cleans itself and fills no
	/// fields. The tier text is set only for a non-zero tier, but the icon name is always built:
	/// tier 2 gives "tier_2".
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		if (!CoreBase.Game.User.CurrentCity.Units.ContainsKey(_unit.Id))
		{
			Clean();
			return;
		}
		UnitNameText = _unit.Name;
		if (_unit.Tier != 0)
		{
			Tier = GetTierName(_unit.Tier);
		}
		UnitsNumberText = "x" + Helper.FormatNumberWithSeparator(_count);
		SetUnitImage(_unit);
		IsFlexibleWidth = (IsFlexibleHeight = true);
		RedButtonText = Language.Common.Yes;
		GreyButtonText = Language.Common.Noo;
		TierIcon = string.Format("tier_{0}", (int)_unit.Tier);
	}

	protected virtual void SetUnitImage(DictionaryInfo.Unit unit)
	{
		SetImage(ImageProperty, DataHelper.GetUnitIcon(unit));
	}

	/// <summary>
	/// Steps back if the unit is gone, or if the city now has fewer than _count. Example: removing
	/// 50 when the city now has 40 steps back, while 50 or more keeps the dialog open. Nothing
	/// happens without data or while cleaning.
	/// </summary>
	protected override void UnitsUpdated()
	{
		base.UnitsUpdated();
		if (Data == null || IsPanelCleaning)
		{
			return;
		}
		if (!CoreBase.Game.User.CurrentCity.Units.ContainsKey(_unit.Id))
		{
			PanelManager.Back();
		}
		else if (CoreBase.Game.User.CurrentCity.Units[_unit.Id].Count < _count)
		{
			PanelManager.Back();
		}
	}

	/// <summary>
	/// Plays the close sound, then steps back.
	/// </summary>
	public void CloseClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close", false);
		PanelManager.Back();
	}

	/// <summary>
	/// Invokes the action stored under "yesClick" with no arguments, so the caller decides what
	/// confirming does.
	/// </summary>
	public void SpeedUpClick()
	{
		Action action = Data.Get<Action>("yesClick");
		action.DynamicInvoke();
	}
}
public class BarrackRemoveDialog : DynamicDialog
{
	public BarrackRemoveDialog()
		: base("EmptyDialogWithShading", null)
	{
	}
}
