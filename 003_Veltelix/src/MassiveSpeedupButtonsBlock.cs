/// <summary>
/// A row of Apply, Buy-and-apply and Cancel buttons for the mass speedup dialog. The owner sets
/// Mode, calls UpdateData to choose which action button shows, and subscribes to OnUse, OnBuyAndUse
/// and OnCancel. Each action click raises its own event and then OnCancel, so every action is
/// followed by the cancel notification. CreateControls sets only the button texts.
/// </summary>
public class MassiveSpeedupButtonsBlock : DynamicControl 
{ 
  public MassiveActionConst.Mode Mode; 



	private readonly EZData.Property<string> _privateUseButtonTextProperty = new EZData.Property<string>();


	private readonly EZData.Property<string> _privateBuyAndUseButtonTextProperty = new EZData.Property<string>();


	private readonly EZData.Property<string> _privateCancelButtonTextProperty = new EZData.Property<string>();



	private readonly EZData.Property<bool> _privateMassiveSpeedupButtonsVisibleProperty = new EZData.Property<bool>();


	private readonly EZData.Property<bool> _privateUseButtonVisibleProperty = new EZData.Property<bool>();


	private readonly EZData.Property<bool> _privateBuyAndUseButtonVisibleProperty = new EZData.Property<bool>();


	private readonly EZData.Property<int> _privatePriceModeProperty = new EZData.Property<int>();



	public MassiveSpeedupButtonsBlock() : base("MassiveSpeedupButtons") 
	{ 
		ExcludeFromLayout = true;
	}
	
	public event UnityEngine.Events.UnityAction OnCancel; 

	public event UnityEngine.Events.UnityAction OnUse; 

	public event UnityEngine.Events.UnityAction OnBuyAndUse;

	public EZData.Property<string> UseButtonTextProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateUseButtonTextProperty; } }

	public string UseButtonText { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return UseButtonTextProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			UseButtonTextProperty.SetValue(value);
		} 
	} 



	public EZData.Property<string> BuyAndUseButtonTextProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateBuyAndUseButtonTextProperty; } }

	public string BuyAndUseButtonText { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return BuyAndUseButtonTextProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			BuyAndUseButtonTextProperty.SetValue(value);
		} 
	} 



	public EZData.Property<string> CancelButtonTextProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateCancelButtonTextProperty; } }

	public string CancelButtonText { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return CancelButtonTextProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			CancelButtonTextProperty.SetValue(value);
		} 
	} 



	public EZData.Property<bool> MassiveSpeedupButtonsVisibleProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateMassiveSpeedupButtonsVisibleProperty; } }

	public bool MassiveSpeedupButtonsVisible { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return MassiveSpeedupButtonsVisibleProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			MassiveSpeedupButtonsVisibleProperty.SetValue(value);
		} 
	} 



	public EZData.Property<bool> UseButtonVisibleProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateUseButtonVisibleProperty; } }

	public bool UseButtonVisible { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return UseButtonVisibleProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			UseButtonVisibleProperty.SetValue(value);
		} 
	} 



	public EZData.Property<bool> BuyAndUseButtonVisibleProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privateBuyAndUseButtonVisibleProperty; } }

	public bool BuyAndUseButtonVisible { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return BuyAndUseButtonVisibleProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			BuyAndUseButtonVisibleProperty.SetValue(value);
		} 
	} 



	/// <summary>
	/// PriceMode is held as an int in the bindable property, and the typed property casts on both
	/// get and set.
	/// </summary>
	public EZData.Property<int> PriceModeProperty { [System.Diagnostics.DebuggerStepThrough] get { return _privatePriceModeProperty; } }

	public MassiveActionConst.PriceMode PriceMode { 
		[System.Diagnostics.DebuggerStepThrough]
		get { return (MassiveActionConst.PriceMode) PriceModeProperty.GetValue(); } 
		[System.Diagnostics.DebuggerStepThrough] set { 
			PriceModeProperty.SetValue((int) value);
		} 
	}

	
	/// <summary>
	/// CreateControls does not call this, so button visibility is not set until the owner calls it
	/// after choosing Mode.
	/// </summary>
	public void UpdateData() 
	{ 
		// Use mode shows only Apply and BuyAndUse shows only Buy-and-apply; Buy mode shows neither
		// button.
		UseButtonVisible = Mode == MassiveActionConst.Mode.Use; 
		BuyAndUseButtonVisible = Mode == MassiveActionConst.Mode.BuyAndUse; 
	}

	protected override void CreateControls() 
	{ 
		base.CreateControls();
		
		// All three captions come from the localized common texts.
		UseButtonText = Language.Common.Apply; 
		BuyAndUseButtonText = Language.Common.BuyAndApply; 
		CancelButtonText = Language.Common.Cancel;
	}

	/// <summary>
	/// Raises OnCancel only when a handler is subscribed; this class closes no panel itself.
	/// </summary>
	public void CancelButtonClick() 
	{ 
		if (OnCancel != null) 
		{ 
			OnCancel(); 
		} 
	} 
	
	/// <summary>
	/// OnUse handlers run first, then CancelButtonClick raises OnCancel, and the cancel step runs
	/// even when nothing is subscribed to OnUse.
	/// </summary>
	public void UseButtonClick() 
	{ 
		if (OnUse != null) 
		{ 
			OnUse(); 
		} 
		
		CancelButtonClick(); 
	} 
	
	/// <summary>
	/// Same order as UseButtonClick: OnBuyAndUse first, then OnCancel.
	/// </summary>
	public void BuyAndUseButtonClick() 
	{ 
		if (OnBuyAndUse != null) 
		{ 
			OnBuyAndUse(); 
		} 
		
		CancelButtonClick(); 
	} 
}
