/*
 * Captioned panel that lists shop items for one item group; the caption, item type and group all
 * come from its Data. CreateControls builds the shop content once, and Reset rebuilds it with the
 * force flag set, so CreateControls must have run first.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// SelectedItemsPanel panel.
/// </summary>
public class SelectedItemsPanel : CaptionPanel
{
	#region Fields.

	/// <summary>
	/// Item shop content.
	/// </summary>
	private ItemShopContentContainerized _itemShopContent;

	#endregion Fields.

	#region Constructor.

	/// <summary>
	/// Initializes a new instance of the <see cref="SelectedItemsPanel"/>.
	/// </summary>
	public SelectedItemsPanel()
	{
	}

	#endregion Constructor.

	#region Methods.	
	
	protected override void CreateControls()
	{
		base.CreateControls();
		this.Caption = this.Data.Get<string>("captionName");
		this._itemShopContent = new ItemShopContentContainerized();
		this.AddChild(this._itemShopContent);
	}

	protected override void Reset()
	{
		base.Reset();
		RebuildItems(true);
	}
	
	/// <summary>
	/// Returns without rebuilding when either key holds its empty value; the item type serves only
	/// as this check and is not passed on.
	/// </summary>
	void RebuildItems(bool forceRebuild = false)
	{
		ItemType type = this.Data.Get<ItemType>("itemType");
		if (type == ItemType.None)
		{
			return;
		}

		ItemGroup group = this.Data.Get<ItemGroup>("itemGroup");
		if (group == ItemGroup.Unknown)
		{
			return;
		}

		this._itemShopContent.RebuildItems(false, group, forceRebuild);
	}

	#endregion Methods.
}
