using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The unit panel's content for Data "unitId": the requirements, then (for the
/// player's own units opened from the barracks) the training progress and training block, the
/// dismissal block, and the characteristics.
/// </summary>
public class CommonUnitContent : DynamicControl
{
	protected Scroll _scroll;

	public CommonUnitContent(string prefabName = null)
		: base(prefabName)
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		DictionaryInfo.Unit unit;
		if (!CoreBase.Game.Dictionary.Units.TryGetValue(Data.Get<UnitId>("unitId"), out unit))
			return;

		BeforeScrollSpacing();
		_scroll = AddChild(new Scroll());
		AddScrollSpacing(_scroll);

		UnitDescriptionSpacing();

		if (!CheckRequirementsForUnit())
			_scroll.AddChild(new BarrackRequirementsBlock());

		if (Data.Get<bool>("isBarrack"))
		{
			_scroll.AddChild(new BarrackTrainingProgressBlock());
			_scroll.AddChild(new BarrackTrainBlock());
			AfterBarrackTrainingSpacing();
		}
		if (Data.Get<bool>("isDismissal"))
		{
			_scroll.AddChild(new BarrackRemoveUnitBlock());
		}

		AddUnitBlocks(unit.Type);
	}

	protected virtual void BeforeScrollSpacing()
	{
	}

	protected virtual void UnitDescriptionSpacing()
	{
	}

	protected virtual void AfterBarrackTrainingSpacing()
	{
	}

	/// <summary>
	/// True when nothing keeps the player from training the unit.
	/// </summary>
	protected virtual bool CheckRequirementsForUnit()
	{
		return Data.Get<bool>("isOnlyInfo");
	}

	protected virtual void AddUnitBlocks(UnitType unitType)
	{
		_scroll.AddChild(new BarrackCharacteristicsBlock());
	}

	protected virtual void AddScrollSpacing(DynamicControl layout)
	{
	}
}
