/*
 * Drives the hospital capacity widget: it computes the city's hospital capacity with percentage
 * bonuses, then turns selected and total wounded counts into text, two progress ratios and an
 * add-all or remove-selected toggle. Each value is held in a bindable Property so the prefab's
 * bindings pick up changes. UpdateCapacity must run before UpdateBlock, because UpdateBlock
 * divides by Capacity and compares it with CapacityWithoutCompetitionBonus. CreateControls builds
 * the competition-bonus hint and Clean releases it. Button clicks come back as
 * SelectAllUnitsChanged or RemoveAllUnitsChanged events for the owner to handle.
 */
using System;
using EZData;

public class HospitalCapacityBlock : DynamicControl
{
	/// <summary>
	/// Created in CreateControls and set to null in Clean; UpdateBlock checks for null so it can
	/// run outside that window.
	/// </summary>
	protected HintControl _hint;

	private readonly Property<long> _privateSelectedUnitsProperty = new Property<long>();

	private readonly Property<long> _privateTotalUnitsProperty = new Property<long>();

	private readonly Property<string> _privateSelectedUnitsTextProperty = new Property<string>();

	private readonly Property<string> _privateTotalUnitsTextProperty = new Property<string>();

	private readonly Property<string> _privateAddAllButtonTextProperty = new Property<string>();

	private readonly Property<string> _privateWoundedCapacityTextProperty = new Property<string>();

	private readonly Property<float> _privateSelectedScrollValueProperty = new Property<float>();

	private readonly Property<float> _privateTotalScrollValueProperty = new Property<float>();

	private readonly Property<bool> _privateIsAvailableProperty = new Property<bool>();

	private readonly Property<bool> _privateSelectedUnitsProgressEnabledProperty = new Property<bool>();

	/// <summary>
	/// Starts disabled; UpdateBlock enables it only when competition bonuses actually raise the
	/// capacity.
	/// </summary>
	private readonly Property<HintTargetContext> _privateCompetitionBonusProperty = new Property<HintTargetContext>(new HintTargetContext(false));

	public Property<long> SelectedUnitsProperty => this._privateSelectedUnitsProperty;

	public long SelectedUnits
	{
		get
		{
			return this.SelectedUnitsProperty.GetValue();
		}
		set
		{
			this.SelectedUnitsProperty.SetValue(value);
		}
	}

	public Property<long> TotalUnitsProperty => this._privateTotalUnitsProperty;

	public long TotalUnits
	{
		get
		{
			return this.TotalUnitsProperty.GetValue();
		}
		set
		{
			this.TotalUnitsProperty.SetValue(value);
		}
	}

	public Property<string> SelectedUnitsTextProperty => this._privateSelectedUnitsTextProperty;

	public string SelectedUnitsText
	{
		get
		{
			return this.SelectedUnitsTextProperty.GetValue();
		}
		set
		{
			this.SelectedUnitsTextProperty.SetValue(value);
		}
	}

	public Property<string> TotalUnitsTextProperty => this._privateTotalUnitsTextProperty;

	public string TotalUnitsText
	{
		get
		{
			return this.TotalUnitsTextProperty.GetValue();
		}
		set
		{
			this.TotalUnitsTextProperty.SetValue(value);
		}
	}

	public Property<string> AddAllButtonTextProperty => this._privateAddAllButtonTextProperty;

	public string AddAllButtonText
	{
		get
		{
			return this.AddAllButtonTextProperty.GetValue();
		}
		set
		{
			this.AddAllButtonTextProperty.SetValue(value);
		}
	}

	public Property<string> WoundedCapacityTextProperty => this._privateWoundedCapacityTextProperty;

	public string WoundedCapacityText
	{
		get
		{
			return this.WoundedCapacityTextProperty.GetValue();
		}
		set
		{
			this.WoundedCapacityTextProperty.SetValue(value);
		}
	}

	public Property<float> SelectedScrollValueProperty => this._privateSelectedScrollValueProperty;

	public float SelectedScrollValue
	{
		get
		{
			return this.SelectedScrollValueProperty.GetValue();
		}
		set
		{
			this.SelectedScrollValueProperty.SetValue(value);
		}
	}

	public Property<float> TotalScrollValueProperty => this._privateTotalScrollValueProperty;

	public float TotalScrollValue
	{
		get
		{
			return this.TotalScrollValueProperty.GetValue();
		}
		set
		{
			this.TotalScrollValueProperty.SetValue(value);
		}
	}

	public Property<bool> IsAvailableProperty => this._privateIsAvailableProperty;

	public bool IsAvailable
	{
		get
		{
			return this.IsAvailableProperty.GetValue();
		}
		set
		{
			this.IsAvailableProperty.SetValue(value);
		}
	}

	public Property<bool> SelectedUnitsProgressEnabledProperty => this._privateSelectedUnitsProgressEnabledProperty;

	public bool SelectedUnitsProgressEnabled
	{
		get
		{
			return this.SelectedUnitsProgressEnabledProperty.GetValue();
		}
		set
		{
			this.SelectedUnitsProgressEnabledProperty.SetValue(value);
		}
	}

	public Property<HintTargetContext> CompetitionBonusProperty => this._privateCompetitionBonusProperty;

	public HintTargetContext CompetitionBonus => this.CompetitionBonusProperty.GetValue();

	public event EmptyHandler SelectAllUnitsChanged;

	public event EmptyHandler RemoveAllUnitsChanged;

	/// <summary>
	/// Final capacity including competition bonuses, recomputed by each UpdateCapacity call.
	/// </summary>
	public int Capacity { get; private set; }

	public int CapacityCompetitionBonusValue { get; private set; }

	/// <summary>
	/// Capacity with every percentage bonus except the competition one, kept so UpdateBlock can
	/// tell whether competitions add anything.
	/// </summary>
	public int CapacityWithoutCompetitionBonus { get; private set; }

	public HospitalCapacityBlock()
		: base("BuildingsPanel/Hospital/HospitalCapacityBlock")
	{
	}

	/// <summary>
	/// The button's current caption doubles as its state: if it reads the add-all string the select
	/// event fires, otherwise the remove event fires.
	/// </summary>
	public void SelectAllClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (this.AddAllButtonText == Language.Common.AddAll)
		{
			if (this.SelectAllUnitsChanged != null)
			{
				this.SelectAllUnitsChanged();
			}
		}
		else if (this.RemoveAllUnitsChanged != null)
		{
			this.RemoveAllUnitsChanged();
		}
	}

	public void CompetitionBonusClick()
	{
		PanelData panelData = new PanelData();
		panelData.Set("text", GetCompetitionHintText());
		this._hint.SetData(panelData);
	}

	/// <summary>
	/// Puts the competition bonus, formatted with comma separators and a percent sign, into the
	/// localized hint template, wrapped in markup tags; subclasses may override it.
	/// </summary>
	protected virtual string GetCompetitionHintText()
	{
		return string.Format("[FFE49C]" + (string)Language.Hints.BonusesFromSpecialCompetitions[6] + "[-]", "[FEDF03]" + Helper.FormatNumberWithSeparator(this.CapacityCompetitionBonusValue, ",") + "%[-]");
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.UpdateCapacity();
		this.AddAllButtonText = Language.Common.AddAll;
		// Splits the localized label on '/' and rejoins the first two parts with spaced slashes;
		// parts after the second are dropped, and a label without a slash gives an empty string.
		string[] array = Language.Lazaret_Dialog.WoundedAndCapacity.Split(new char[1]
		{
			'/'
		});
		this.WoundedCapacityText = ((array.Length > 1) ? (array[0] + " / " + array[1]) : string.Empty);
		this._hint = new HintControl(Parent.Instance, 50);
		// Clicking the competition-bonus target fills the hint with GetCompetitionHintText.
		this.CompetitionBonus.Register(this._hint, this, delegate
		{
			this.CompetitionBonusClick();
		}, null, 5f);
	}

	public override void Clean()
	{
		base.Clean();
		this._hint.Clean();
		this._hint = null;
	}

	/// <summary>
	/// All bonus percentages are added together and applied once to the base building value, not
	/// compounded. Example: base 1000 with bonuses 10+5+0+20+5 = 40 gives
	/// CapacityWithoutCompetitionBonus = ceil(1000 × 1.4) = 1400; a competition bonus of 10 raises
	/// the total to 50 and Capacity = ceil(1000 × 1.5) = 1500.
	/// </summary>
	public void UpdateCapacity()
	{
		// Capacity is reset to the base building value on each call, so repeated updates do not
		// stack bonuses; it still holds that base value until the last line reassigns it.
		this.Capacity = (int)DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.Hospital, DictionaryInfo.BuildingBonusType.HospitalCapacity, this.Data.CityId);
		double bonusPercent = DataHelper.GetUserResearchValue(Braredex.Vikings.Server.API.Dictionary.ResearchType.TacticalHospital3);
		bonusPercent += (double)DataHelper.GetAllianceCityResearchValue(Braredex.Vikings.Server.API.Dictionary.AllianceResearchType.HospitalCapacityII);
		bonusPercent += (double)DataHelper.GetAllEffectsBonusValue(Braredex.Vikings.Server.API.Dictionary.EffectBonusType.HospitalCapacity, Braredex.Vikings.Server.API.Effects.EffectRole.Ally, null);
		bonusPercent += (double)DataHelper.GetBoostBonuses(Braredex.Vikings.Server.API.Dictionary.BoostType.TacticalHospital_Capacity);
		bonusPercent += (double)DataHelper.GetHeroArmorBonus(Braredex.Vikings.Server.API.Dictionary.CharacterType.Jarl);
		this.CapacityWithoutCompetitionBonus = (int)Math.Ceiling(this.Capacity * (1.0 + bonusPercent * 0.01));
		this.CapacityCompetitionBonusValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(Braredex.Vikings.Server.API.BonusType.HospitalCapacity);
		bonusPercent += this.CapacityCompetitionBonusValue;
		// Rounds up, so a fractional capacity counts as one more slot.
		this.Capacity = (int)Math.Ceiling(this.Capacity * (1.0 + bonusPercent * 0.01));
	}

	/// <summary>
	/// Bars are ratios of capacity clamped to 1. Example: capacity 1500, total 600, selected 300
	/// gives 0.4 and 0.2, while a total of 2000 gives 1.
	/// </summary>
	public virtual void UpdateBlock(long selectedUnits, long totalUnits)
	{
		if (this._hint != null)
		{
			this._hint.Hide();
		}
		this.SelectedUnits = selectedUnits;
		this.TotalScrollValue = ((totalUnits <= this.Capacity) ? (totalUnits / (float)this.Capacity) : 1f);
		this.SelectedScrollValue = ((selectedUnits <= this.Capacity) ? (selectedUnits / (float)this.Capacity) : 1f);
		// Shows remove-selected only when every unit is selected and there is at least one;
		// otherwise it shows add-all, including when both counts are 0.
		this.AddAllButtonText = ((totalUnits != selectedUnits) ? Language.Common.AddAll : ((totalUnits <= 0) ? Language.Common.AddAll : Language.Common.RemoveSelected));
		this.SelectedUnitsText = Helper.FormatNumberWithSeparator(selectedUnits, ",") + " ";
		// The right-hand figure is the capacity, not totalUnits, so the label reads as selected
		// versus capacity.
		this.TotalUnitsText = " " + Helper.FormatNumberWithSeparator(this.Capacity, ",");
		this.SelectedUnitsProgressEnabled = (selectedUnits > 0);
		this.TotalUnits = totalUnits;
		this.CompetitionBonus.Enabled = (this.CapacityWithoutCompetitionBonus < this.Capacity);
	}
}
