/// <summary>
/// Item tile of the resource, speed-up and experience lists: uses an owned item, or buys and uses
/// one in a single step. A listener of BuyAndUseOverrideCommand takes over the buy-and-use step
/// by setting Result on the data.
/// </summary>
public class ResourceItem : BuyableItem
{
	private readonly EZData.Property<bool> _privateUseButtonVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateBuyAndUseButtonVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<UnityEngine.GameObject> _privateUseButtonGameObjectProperty = new EZData.Property<UnityEngine.GameObject>();

	public ResourceItem()
		: this("GameItem")
	{
	}

	public ResourceItem(string prefabName)
		: base(prefabName)
	{
	}

	public event Parameter3Handler<UseItemData, int, int> BuyAndUseOverrideCommand;

	public EZData.Property<bool> UseButtonVisibleProperty { get { return _privateUseButtonVisibleProperty; } }
	public bool UseButtonVisible { get { return UseButtonVisibleProperty.GetValue(); } set { UseButtonVisibleProperty.SetValue(value); } }

	public EZData.Property<bool> BuyAndUseButtonVisibleProperty { get { return _privateBuyAndUseButtonVisibleProperty; } }
	public bool BuyAndUseButtonVisible { get { return BuyAndUseButtonVisibleProperty.GetValue(); } set { BuyAndUseButtonVisibleProperty.SetValue(value); } }

	public EZData.Property<UnityEngine.GameObject> UseButtonGameObjectProperty { get { return _privateUseButtonGameObjectProperty; } }
	public UnityEngine.GameObject UseButtonGameObject { get { return UseButtonGameObjectProperty.GetValue(); } set { UseButtonGameObjectProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		State = (int)ItemConst.State.Resource;
	}

	protected override void UpdateUserData()
	{
		base.UpdateUserData();
		if (Item == null)
			return;

		UseButtonVisible = Count > 0;
		BuyAndUseButtonVisible = Item.RealMoney > 0;
		PriceVisible = BuyAndUseButtonVisible;
		// Bulk use, as in the inventory: a multi-apply item that can be used or bought, and no tutorial running.
		MassiveActionAvailable = Item.MultyApply && (UseButtonVisible || BuyAndUseButtonVisible) && !TutorialManager.Instance.IsTutorialActive;
	}

	protected override void SendToServerBuyAndUse(int itemId, int cityId, int count)
	{
		if (BuyAndUseOverrideCommand != null)
		{
			var data = new UseItemData(Item, true, count);
			BuyAndUseOverrideCommand(data, itemId, count);
			if (data.Result)
				return;
		}
		base.SendToServerBuyAndUse(itemId, cityId, count);
	}

	public override void Pooled()
	{
		base.Pooled();
		BuyAndUseOverrideCommand = null;
	}
}
