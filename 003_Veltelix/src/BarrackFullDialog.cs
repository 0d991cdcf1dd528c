/*
 * Tells the player that troops are already training, or that the barracks cannot be demolished
 * during training, and offers to speed the training up. BarrackFullDialog reads the unit id, count
 * and a removal flag from its data and picks the description. It leaves the caption and the
 * placement of BarrackFullControl to subclasses. The control shows unit name, tier, image and
 * count, and updates remaining time and progress every frame from the queue entry named by its
 * data. It steps back once that entry is gone.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BarrackFullControl : BaseBlock
{
	/// <summary>
	/// Dictionary entry for the unit; CreateControls reads its name, tier and image.
	/// </summary>
	private readonly DictionaryInfo.Unit _unit;
	private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();
	private readonly Property<string> _privateUnitsNumberTextProperty = new Property<string>();
	private readonly Property<string> _privateUnitNameTextProperty = new Property<string>();
	private readonly Property<string> _privateQuestionTextProperty = new Property<string>();
	private readonly Property<string> _privateRedButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateGreyButtonTextProperty = new Property<string>();
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	private readonly Property<double> _privateScrollValueProperty = new Property<double>();
	private readonly Property<string> _privateTimeTextProperty = new Property<string>();
	private readonly Property<string> _privateTierProperty = new Property<string>();
	public BarrackFullControl(UnitId unitId, long count)
		: base("BuildingsPanel/Barrack/BarrackUnitTrainingLimit")
	{
		_unit = CoreBase.Game.Dictionary.Units[unitId];
		if (_unit == null)
		{
			Clean();
		}
		// The count appears as "x" followed by the number formatted with separators.
		UnitsNumberText = "x" + Helper.FormatNumberWithSeparator(count);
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

	public Property<string> QuestionTextProperty
	{
		get
		{
			return this._privateQuestionTextProperty;
		}
	}

	public string QuestionText
	{
		get
		{
			return QuestionTextProperty.GetValue();
		}
		set
		{
			QuestionTextProperty.SetValue(value);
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

	public Property<double> ScrollValueProperty
	{
		get
		{
			return this._privateScrollValueProperty;
		}
	}

	public double ScrollValue
	{
		get
		{
			return ScrollValueProperty.GetValue();
		}
		set
		{
			ScrollValueProperty.SetValue(value);
		}
	}

	public Property<string> TimeTextProperty
	{
		get
		{
			return this._privateTimeTextProperty;
		}
	}

	public string TimeText
	{
		get
		{
			return TimeTextProperty.GetValue();
		}
		set
		{
			TimeTextProperty.SetValue(value);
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

	protected override void CreateControls()
	{
		base.CreateControls();
		SetUnitImage(_unit);
		IsFlexibleWidth = (IsFlexibleHeight = true);
		QuestionText = Language.Message.GoToSpeedUp;
		RedButtonText = Language.Common.Yes;
		GreyButtonText = Language.Common.Noo;
		// The tier label is set only for a non-zero tier, so tier zero leaves it unset.
		if (_unit.Tier != 0)
		{
			Tier = GetTierName(_unit.Tier);
		}
		UnitNameText = _unit.Name;
	}

	/// <summary>
	/// Returns the tier's integer value as text; a tier whose value is 3 gives "3". It is virtual
	/// so subclasses can show another label.
	/// </summary>
	protected virtual string GetTierName(UnitTier tier)
	{
		return ((int)tier).ToString();
	}

	protected virtual void SetUnitImage(DictionaryInfo.Unit unit)
	{
		SetImage(ImageProperty, DataHelper.GetUnitIcon(unit));
	}

	/// <summary>
	/// When the queue entry for this city and queue key no longer exists, the training has ended
	/// and the dialog steps back. Nothing happens without data or while the panel is cleaning.
	/// </summary>
	protected override void UnitsUpdated()
	{
		base.UnitsUpdated();
		if (Data != null && !IsPanelCleaning && DataHelper.GetUnitQueueData(Data.CityId, Data.QueueKey) == null)
		{
			PanelManager.Back();
		}
	}

	public void CloseClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close", false);
		PanelManager.Back();
	}

	/// <summary>
	/// Opens the speed-up panel for the same city and queue entry this control watches.
	/// </summary>
	public void SpeedUpClick()
	{
		PanelManager.ShowUnitTrainingSpeedup(Data.CityId, Data.QueueKey);
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		UpdateProgressTime();
	}

	/// <summary>
	/// Runs every frame through FrameUpdate, and when the entry is missing the text and progress
	/// keep their last values. Progress is elapsed over total time: a total of 200 with 50
	/// remaining gives 150 over 200.
	/// </summary>
	protected virtual void UpdateProgressTime()
	{
		Data.UnitData unitQueueData = DataHelper.GetUnitQueueData(Data.CityId, Data.QueueKey);
		if (unitQueueData != null)
		{
			TimeText = Helper.SecondsToString(unitQueueData.RemainingTime);
			ScrollValue = (unitQueueData.TotalTime - unitQueueData.RemainingTime) / unitQueueData.TotalTime;
		}
	}
}
public abstract class BarrackFullDialog : DynamicDialog
{
	private BarrackFullControl _content;
	private UnitId _unitId;
	private long _count;
	private bool _isBarrackRemoved;
	/// <summary>
	/// Built in CreateControls; subclasses place it in the dialog from AddMainControl.
	/// </summary>
	protected BarrackFullControl _control;
	protected DialogCaptionControl _caption;
	/// <summary>
	/// Called before _control exists, so implementations should add only the caption here.
	/// </summary>
	protected abstract void AddCaption();

	/// <summary>
	/// Called after _control is created and its description is set; implementations add it to the
	/// dialog.
	/// </summary>
	protected abstract void AddMainControl();

	protected BarrackFullDialog()
		: base("EmptyDialogWithShading", null)
	{
	}

	/// <summary>
	/// Reads "unitId", "count" and "isBarrackRemoved" from the data. The flag picks between the
	/// demolition-blocked text and the already-training text.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		_unitId = Data.Get<UnitId>("unitId");
		_count = Data.Get<long>("count");
		_isBarrackRemoved = Data.Get<bool>("isBarrackRemoved");
		AddCaption();
		_control = IoCSetup.Resolve<BarrackFullControl>(_unitId, _count);
		_control.DescriptionText = (_isBarrackRemoved ? Language.Message.ImpossibleToDemolishBarracksDuringTrainingWarriorsSpeedUpTrainingProcess : Language.Message.AtThisMomentForcesAlreadyAreTrainedDoYouWantToSpeedUpProcess);
		AddMainControl();
	}
}
