/*
 * Shows the user's clan points in the market top bar. Substate 1 shows valour points, and any
 * other value shows loyalty points. CreateControls sets the label, count, icon and link text, and
 * subscribes to alliance and user changes. Each change re-reads the balance and marks it valid,
 * and Clean removes both subscriptions.
 */
using static Language;

internal class AllianceMarketTopBarBlock : DynamicControl
{
	private readonly EZData.Property<string> _privateLoyaltyLabelProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateLoyaltyCountProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateWhatThisLinkTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privatePointsIconProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateIsLoyaltyPointsValidProperty = new EZData.Property<bool>();

	protected int _substate;

	/// <summary>
	/// Fixed in the constructor from substate == 1, and it decides both which balance is shown and
	/// whether valour points are requested.
	/// </summary>
	private readonly bool _isValorPoints;

	public AllianceMarketTopBarBlock(int substate, string prefabName = "AlliancePanel/AllianceMarket/AllianceMarketTopBar") : base(prefabName)
	{
		this._substate = substate;
		this._isValorPoints = (this._substate == 1);
	}

	public EZData.Property<string> LoyaltyLabelProperty
	{
		get
		{
			return this._privateLoyaltyLabelProperty;
		}
	}

	public string LoyaltyLabel
	{
		get
		{
			return this.LoyaltyLabelProperty.GetValue();
		}
		set
		{
			this.LoyaltyLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LoyaltyCountProperty
	{
		get
		{
			return this._privateLoyaltyCountProperty;
		}
	}

	public string LoyaltyCount
	{
		get
		{
			return this.LoyaltyCountProperty.GetValue();
		}
		set
		{
			this.LoyaltyCountProperty.SetValue(value);
		}
	}

	public EZData.Property<string> WhatThisLinkTextProperty
	{
		get
		{
			return this._privateWhatThisLinkTextProperty;
		}
	}

	public string WhatThisLinkText
	{
		get
		{
			return this.WhatThisLinkTextProperty.GetValue();
		}
		set
		{
			this.WhatThisLinkTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PointsIconProperty
	{
		get
		{
			return this._privatePointsIconProperty;
		}
	}

	public string PointsIcon
	{
		get
		{
			return this.PointsIconProperty.GetValue();
		}
		set
		{
			this.PointsIconProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsLoyaltyPointsValidProperty
	{
		get
		{
			return this._privateIsLoyaltyPointsValidProperty;
		}
	}

	public bool IsLoyaltyPointsValid
	{
		get
		{
			return this.IsLoyaltyPointsValidProperty.GetValue();
		}
		set
		{
			this.IsLoyaltyPointsValidProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Passes the same substate to the explanation panel under "substate", so the panel explains
	/// the mode this bar shows.
	/// </summary>
	public void WhatThisClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
		PanelData panelData = new PanelData();
		panelData.Set("substate", this._substate);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceMarketWhatThisPanel>(), panelData, -1f);
	}

	/// <summary>
	/// Removes exactly the two handlers added in CreateControls, so a cleaned bar stops updating.
	/// </summary>
	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceChanged -= this.AllianceChangedHandler;
		CoreBase.Game.UserManager.UserChanged -= this.UserChangedHandler;
		base.Clean();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.LoyaltyLabel = string.Format(this._isValorPoints ? Common.PointsOfValour : Common.PointsOfLoyalty, new object[0]);
		if (this._isValorPoints)
		{
			// Valour points are requested from the server here, and in this mode the count is
			// first marked not valid until an alliance or user change calls
			// UpdateLoyaltyPoint(true).
			CoreBase.Server.Alliance.RequestValorPoints();
		}
		this.UpdateLoyaltyPoint(!this._isValorPoints);
		this.PointsIcon = this.GetIconName();
		this.WhatThisLinkText = "[u]" + ClanStore_Dialog.WhatsThis + "[/u]";
		CoreBase.Game.AllianceManager.AllianceChanged += this.AllianceChangedHandler;
		CoreBase.Game.UserManager.UserChanged += this.UserChangedHandler;
	}

	protected virtual string GetIconName()
	{
		// Returns the same icon names that the order block uses for each mode.
		return (this._substate != 1) ? "loyalnost" : "doblest";
	}

	private void UserChangedHandler()
	{
		this.UpdateLoyaltyPoint(true);
	}

	private void AllianceChangedHandler(UpdateTypes v)
	{
		this.UpdateLoyaltyPoint(true);
	}

	/// <summary>
	/// Writes the validity flag, then reformats the current balance of the selected kind for
	/// display.
	/// </summary>
	private void UpdateLoyaltyPoint(bool isValid = true)
	{
		this.IsLoyaltyPointsValid = isValid;
		this.LoyaltyCount = Helper.ConvertIntNumberToString(this._isValorPoints ? CoreBase.Game.User.ValourPoints : CoreBase.Game.User.LoyaltyPoints, 10000L, true);
	}
}
