/*
 * Lets the player choose how many speedup items to use, or to buy and use, on a SpeedupBlock
 * timer. The slider's maximum combines the owned or affordable count, the market stock and the
 * remaining time. The price and the extra speedup time previewed on SpeedupBlock follow the
 * slider. Each frame the maximum is recomputed, and the slider is rebuilt when it changes.
 * CreateControls runs the first UpdateData, which reads Item and SpeedupBlock and does nothing
 * while Item is null.
 */
using System;

public class MassiveSpeedupBlock : DynamicControl 
{ 
	public MassiveActionConst.Mode Mode; 

	public SpeedupBlock SpeedupBlock;

	public DictionaryInfo.Item Item;

	private long _maxItemsNumber;

	private readonly EZData.Property<bool> _privateMassiveSpeedupBlockVisibleProperty = new EZData.Property<bool>();


	private readonly EZData.Property<string> _privateCountLabelProperty = new EZData.Property<string>();


	private readonly EZData.Property<string> _privateCostValueProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateCostLabelProperty = new EZData.Property<string>();


	private readonly EZData.Property<bool> _privateCostVisibleProperty = new EZData.Property<bool>();


	public readonly EZData.VariableContext<SliderContext> SliderEzVariableContext = new EZData.VariableContext<SliderContext>(null);


	private readonly EZData.Property<int> _privatePriceModeProperty = new EZData.Property<int>();



	public MassiveSpeedupBlock() : base("MassiveSpeedupBlock") 
	{ 
		ExcludeFromLayout = true;
	}
	
	public event UnityEngine.Events.UnityAction OnCancel;

	public EZData.Property<bool> MassiveSpeedupBlockVisibleProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateMassiveSpeedupBlockVisibleProperty; } }

	/// <summary>
	/// Hiding the block also sets SpeedupBlock.AdditionalSpeedupTime back to 0, so no preview time
	/// written by UpdatePrice stays behind.
	/// </summary>
	public bool MassiveSpeedupBlockVisible { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return MassiveSpeedupBlockVisibleProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			MassiveSpeedupBlockVisibleProperty.SetValue(value);
			if (value == false && SpeedupBlock != null) 
			{
				SpeedupBlock.AdditionalSpeedupTime = 0;
			}
		} 
	} 



	public EZData.Property<string> CountLabelProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateCountLabelProperty; } }

	public string CountLabel { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return CountLabelProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			CountLabelProperty.SetValue(value);
		} 
	} 



	public EZData.Property<string> CostValueProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateCostValueProperty; } }

	public string CostValue { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return CostValueProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			CostValueProperty.SetValue(value);
		} 
	} 



	public EZData.Property<string> CostLabelProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateCostLabelProperty; } }

	public string CostLabel { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return CostLabelProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			CostLabelProperty.SetValue(value);
		} 
	} 



	public EZData.Property<bool> CostVisibleProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateCostVisibleProperty; } }

	public bool CostVisible { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return CostVisibleProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			CostVisibleProperty.SetValue(value);
		} 
	} 



	public SliderContext Slider { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return SliderEzVariableContext.Value; } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			SliderEzVariableContext.Value = value;  
		} 
	}



	public EZData.Property<int> PriceModeProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privatePriceModeProperty; } }

	public MassiveActionConst.PriceMode PriceMode { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return (MassiveActionConst.PriceMode) PriceModeProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			PriceModeProperty.SetValue((int) value);
		} 
	} 



	/// <summary>
	/// Unsubscribes from the per-frame update added in CreateControls and disposes the slider
	/// context.
	/// </summary>
	public override void Clean() 
	{
		base.Clean(); 
		PanelManager.Instance.FrameUpdate -= OnTimeRemainingUpdate;
		if (Slider != null) 
		{ 
			Slider.Dispose(); 
		} 
	}

	
	/// <summary>
	/// The cost row shows only in BuyAndUse mode. The height is set one frame later: 268 with the
	/// cost row, 208 without it.
	/// </summary>
	public void UpdateData() 
	{ 
		if (Item != null) 
		{ 
			CostVisible = Mode == MassiveActionConst.Mode.BuyAndUse; 
			UpdateSlider(); 
			UpdatePrice();

			Helper.Wait1Frame(() => UIWidget.height = CostVisible ? 268 : 208); 
		}
	}

	protected override void CreateControls() 
	{ 
		base.CreateControls();
		CountLabel = Language.Attack_Dialog.Amount; 
		CostLabel = Language.Barracks_Dialog.Cost; 
		UpdateData();
		PanelManager.Instance.FrameUpdate += OnTimeRemainingUpdate;
	} 

	
	/// <summary>
	/// Reuses any existing slider context. Init receives the selection (0 by default), the new
	/// maximum, 1, this block and UpdatePrice. The maximum is also stored in _maxItemsNumber for
	/// the per-frame comparison.
	/// </summary>
	private void UpdateSlider(int selectedUnits = 0) 
	{ 
		Slider = Slider ?? new SliderContext();
		Slider.Init(selectedUnits, _maxItemsNumber = CalcMaxItemsNumber(), 1, this, UpdatePrice, @"{0}");
	}

	/// <summary>
	/// Example: 3 selected at a unit price of 50 gives "150". With Item.Value 600 and a multiplier
	/// of 1.2, the speedup preview is 3*600*1.2 = 2160, and it is written only while the block is
	/// visible.
	/// </summary>
	private void UpdatePrice() 
	{ 
		CostValue = Helper.FormatNumberWithSeparator(Slider.SelectedCount*PrecePerOne(), ",", false); 
		var competitionBonusMultiplier = GetCompetitionBonusMultiplier();
		
		if (MassiveSpeedupBlockVisible) 
		{ 
			SpeedupBlock.AdditionalSpeedupTime = Slider.SelectedCount * Item.Value * competitionBonusMultiplier;
		}
	}

	/// <summary>
	/// Money, and through default also Shilling, gives (100 + ranking bonus) / 100, so a bonus of
	/// 20 yields 1.2. LoyaltyPoints purchases get no bonus.
	/// </summary>
	private float GetCompetitionBonusMultiplier() 
	{ 
		switch (PriceMode) 
		{ 
			case MassiveActionConst.PriceMode.Money: 
			default: 
				var loyaltyPointsSpeedupBonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue( Braredex.Vikings.Server.API.BonusType.AcceleratingExecutionPointsForBeingInTheRanking); return (100f+loyaltyPointsSpeedupBonus)/100f; 
			case MassiveActionConst.PriceMode.LoyaltyPoints: 
				return 1f; 
		} 
	} 
	
	/// <summary>
	/// Use mode is capped by the owned count, or 0 if the item is not owned. Other modes take the
	/// smaller of the balance and a common dictionary limit, divide it by the unit price, then cap
	/// by market stock. Every mode is finally capped by the time limit. Example: balance 1000,
	/// limit 5000, price 30 gives 1000/30 = 33 by integer division.
	/// </summary>
	private long CalcMaxItemsNumber() 
	{ 
		long maxItemsNumber; 
		
		if (Mode == MassiveActionConst.Mode.Use) 
		{
			var userItem = DataHelper.GetUserItem(Item.Id);
			maxItemsNumber = userItem != null ? userItem.Count : 0;
		} 
		else 
		{ 
			maxItemsNumber = Math.Min(UserMoney(), (long)CoreBase.Game.Dictionary.Commons[Braredex.Vikings.Server.API.Dictionary.CommonConstants.MaximumPriceUnitsExtensionSpeedupStampA].Value) /PrecePerOne(); 
			maxItemsNumber = Math.Min(maxItemsNumber, CalcMaxItemsMarketLimit());
		} 
		
		maxItemsNumber = Math.Min(maxItemsNumber, CalcMaxItemsTimeLimit()); 
		
		return maxItemsNumber; 
	}

	private int CalcMaxItemsTimeLimit() 
	{ 
		var timeToFillGap = SpeedupBlock.RemainingTime; 
		// Rounds up, so the last item may overshoot the remaining time: 3600 remaining with value
		// 900 and multiplier 1.2 gives 3600/1080 = 3.33, which becomes 4.
		var maxItemsTimeLimit = (int)Math.Ceiling(timeToFillGap / (Item.Value*GetCompetitionBonusMultiplier()));
		return maxItemsTimeLimit; 
	}

	/// <summary>
	/// Only loyalty point purchases are limited by the alliance market stock. An item missing from
	/// the market gives 0, and a negative count means no limit.
	/// </summary>
	private long CalcMaxItemsMarketLimit() 
	{ 
		switch (PriceMode) 
		{ 
			case MassiveActionConst.PriceMode.Money: 
			default: 
				return long.MaxValue; 
			case MassiveActionConst.PriceMode.LoyaltyPoints: 
				Data.ItemData userData; 
				var itemsLeftInMarket = CoreBase.Game.User.AllianceMarketItems. TryGetValue(Item.Id, out userData) ? userData.Count: 0; 
				return itemsLeftInMarket >= 0 ? itemsLeftInMarket : long.MaxValue;
		} 
	} 
	
	/// <summary>
	/// Closes the whole parent panel, not just this block.
	/// </summary>
	public void CancelButtonClick() 
	{				
		PanelManager.Close(ParentPanel); 
	} 
	
	public void UseButtonClick() 
	{ 
		// The selected count is cast to int for the request, and OnCancel is raised right after
		// sending.
		CoreBase.Server.Item.UseItem(CoreBase.Game.User.CurrentCityId, Item.Id, (int) Slider.SelectedCount); 
		if (OnCancel != null) 
		{ 
			OnCancel(); 
		} 
	}

	public void BuyAndUseButtonClick()
	{
		// The total is compared with the balance of the current price currency. If it exceeds the
		// balance, nothing is sent and OnCancel is not raised.
		var fieldsPrice = Slider.SelectedCount * PrecePerOne();

		if (fieldsPrice <= UserMoney())
		{
			SoundManager.Instance.PlaySoundByName("purchase");
			CoreBase.Server.Item.BuyAndUseItem(Item.Id, CoreBase.Game.User.CurrentCityId, (int)Slider.SelectedCount);
			if (OnCancel != null) OnCancel();
		}
	}

	public void ResetData() 
	{ 
		if (Slider != null) { Slider.ClearInput(); } 
	} 
	
	/// <summary>
	/// Shilling and any other mode fall to default and use Money.
	/// </summary>
	private long UserMoney() 
	{ 
		switch (PriceMode) 
		{ 
			case MassiveActionConst.PriceMode.Money: 
			default: 
				return CoreBase.Game.User.Money; 
			case MassiveActionConst.PriceMode.LoyaltyPoints: 
				return CoreBase.Game.User.LoyaltyPoints; 
		} 
	} 
	
	private int PrecePerOne() 
	{ 
		switch (PriceMode) 
		{ 
			case MassiveActionConst.PriceMode.Money: 
			default: 
				return Item.RealMoney;
			case MassiveActionConst.PriceMode.LoyaltyPoints: 
				return Item.LoyaltyPoints; 
		} 
	} 
	
	/// <summary>
	/// Runs every frame. As the remaining time drops, the time limit can shrink, and any change in
	/// the computed maximum rebuilds the slider through UpdateData, which resets the selection to
	/// 0.
	/// </summary>
	private void OnTimeRemainingUpdate() 
	{ 
		if (SpeedupBlock != null && _maxItemsNumber != CalcMaxItemsNumber()) 
		{ 
			UpdateData(); 
		} 
	} 
}
