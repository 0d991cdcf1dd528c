/*
 * Shows the "what's this" text for the clan market. Substate 1 explains the item catalogue, and
 * any other value explains the store. Each text is two localized paragraphs separated by a blank
 * line, and a close action steps back with a sound.
 */
using static Language;

internal class AllianceMarketWhatThisBlock : DynamicControl
{
	private readonly EZData.Property<string> _privateMainTextProperty = new EZData.Property<string>(null, null);

	private readonly EZData.Property<string> _privateTitleLabelProperty = new EZData.Property<string>(null, null);

	private readonly EZData.Property<string> _privateCloseButtonTextProperty = new EZData.Property<string>(null, null);

	private int _substate;

	public AllianceMarketWhatThisBlock(int substate) : base("AlliancePanel/AllianceMarket/AllianceMarketWhatThis")
	{
		this._substate = substate;
	}

	public EZData.Property<string> MainTextProperty
	{
		get
		{
			return this._privateMainTextProperty;
		}
	}

	public string MainText
	{
		get
		{
			return this.MainTextProperty.GetValue();
		}
		set
		{
			this.MainTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TitleLabelProperty
	{
		get
		{
			return this._privateTitleLabelProperty;
		}
	}

	public string TitleLabel
	{
		get
		{
			return this.TitleLabelProperty.GetValue();
		}
		set
		{
			this.TitleLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CloseButtonTextProperty
	{
		get
		{
			return this._privateCloseButtonTextProperty;
		}
	}

	public string CloseButtonText
	{
		get
		{
			return this.CloseButtonTextProperty.GetValue();
		}
		set
		{
			this.CloseButtonTextProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Plays the close sound before stepping back, the same way the order form's Cancel does.
	/// </summary>
	public void Cancel()
	{
		SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
		PanelManager.Back();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Same test as the top bar and order block: 1 means catalogue mode.
		if (this._substate == 1)
		{
			this.TitleLabel = ClanStore_Dialog.ItemCatalogue;
			this.MainText = ClanStore_Dialog.InThisSectionThe4thAnd5thRankPlayersClanChiefAndEldersCanProcureItemsUsingLoyaltyPointsAfterWhichOtherClanMembersCanPurchaseTheseItemsInTheClanStoreForProwessPoints + "\n\n" + ClanStore_Dialog.YouCanGetProwessPointsByCompletingClanTasksAndByHelpingYourFellowClansmen;
		}
		else
		{
			this.TitleLabel = ClanStore_Dialog.Store;
			this.MainText = ClanStore_Dialog.InTheClanStoreAnyMemberOfTheClanCanUseTheirProwessPointsToPurchaseItemsProcuredForThemFromTheItemCatalogueByTheClanChiefOrElders + "\n\n" + ClanStore_Dialog.YouCanAddToLoyaltyPointsByCompletingClanTasksAndByHelpingYourFellowClansmen;
		}
		this.CloseButtonText = Common.Close;
	}
}
