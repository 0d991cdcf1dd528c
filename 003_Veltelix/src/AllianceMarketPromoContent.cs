/*
 * Shows the "join a clan" promo body: three promo items (Assault, AllianceCity, AllianceHelp, in
 * that order) in a centred horizontal row, with a button that leaves for the alliance panel.
 */
using UnityEngine;

public class AllianceMarketPromoContent : DynamicControl
{
	private readonly EZData.Property<GameObject> _privateContentRootProperty = new EZData.Property<GameObject>(null, null);

	public AllianceMarketPromoContent() : base("AlliancePanel/AllianceMarketPromo/AllianceMarketPromoContent")
	{
	}

	/// <summary>
	/// Children are placed under the bound ContentRoot object rather than the control's own root.
	/// </summary>
	public override Transform ContentTransform
	{
		get
		{
			return this.ContentRoot.transform;
		}
	}

	public EZData.Property<GameObject> ContentRootProperty
	{
		get
		{
			return this._privateContentRootProperty;
		}
	}

	public GameObject ContentRoot
	{
		get
		{
			return this.ContentRootProperty.GetValue();
		}
		set
		{
			this.ContentRootProperty.SetValue(value);
		}
	}

	/// <summary>
	/// First steps back out of the current panel, then opens the alliance panel, then plays the
	/// alliance sound.
	/// </summary>
	public void AlliancesBtnClick()
	{
		PanelManager.Back();
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>(), null, -1f);
		SoundManager.Instance.PlaySoundByName("alliance", string.Empty, null);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		HorizontalLayout horizontalLayout = this.AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"), -1);
		horizontalLayout.AddChild<AllianceMarketPromoItem>(IoCSetup.Resolve<AllianceMarketPromoItem>(new object[]
		{
			AllianceMarketPromoItem.PromoItemType.Assault
		}), -1);
		horizontalLayout.AddChild<AllianceMarketPromoItem>(IoCSetup.Resolve<AllianceMarketPromoItem>(new object[]
		{
			AllianceMarketPromoItem.PromoItemType.AllianceCity
		}), -1);
		horizontalLayout.AddChild<AllianceMarketPromoItem>(IoCSetup.Resolve<AllianceMarketPromoItem>(new object[]
		{
			AllianceMarketPromoItem.PromoItemType.AllianceHelp
		}), -1);
	}
}
