/*
 * Inventory row for owned items. It shows an Apply button only for items usable from the shop, and
 * a warning otherwise. It also keeps an optional bonus block listing chest contents or city skin
 * boosts, plus a competition loot-boost badge for faction points. CreateControls turns automatic
 * image loading off and subscribes to competition changes; Clean unsubscribes. LoadImage then
 * loads the bonus block images too. Item change events are filtered to this item's id, and a
 * Remove event cleans the row.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using UnityEngine;

public class InventoryItem : BaseItem
{
	protected ShopItemBonusBlock _bonusBlock;
	protected VBorderSpacingControl Spacing;

	private readonly EZData.Property<string> _privateUseButtonTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateUseButtonVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateUseWarningVisibleProperty = new EZData.Property<bool>();

	public InventoryItem(string prefabName = "GameItem") : base(prefabName)
	{
	}

	public EZData.Property<string> UseButtonTextProperty
	{
		get
		{
			return this._privateUseButtonTextProperty;
		}
	}

	public string UseButtonText
	{
		get
		{
			return this.UseButtonTextProperty.GetValue();
		}
		set
		{
			this.UseButtonTextProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> UseButtonVisibleProperty
	{
		get
		{
			return this._privateUseButtonVisibleProperty;
		}
	}

	public bool UseButtonVisible
	{
		get
		{
			return this.UseButtonVisibleProperty.GetValue();
		}
		set
		{
			this.UseButtonVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> UseWarningVisibleProperty
	{
		get
		{
			return this._privateUseWarningVisibleProperty;
		}
	}

	public bool UseWarningVisible
	{
		get
		{
			return this.UseWarningVisibleProperty.GetValue();
		}
		set
		{
			this.UseWarningVisibleProperty.SetValue(value);
		}
	}

	public override Transform ContentTransform => this.InnerContent.transform;

	public override Point PreferableSize
	{
		get
		{
			// A hidden row reports its current widget size, so it keeps its layout size. A visible
			// row is 768 by 228 plus the full bonus block height, so a block with Y=100 gives 328.
			if (!this.Visible) return new Point(this.UIWidget.width, this.UIWidget.height, 0);

			int additionalSize = this._bonusBlock != null && this._bonusBlock.Visible ? this._bonusBlock.PreferableSize.Y : 0;

			return new Point(768, 228 + additionalSize, 0);
		}
	}

	public override void LoadImage()
	{
		base.LoadImage();
		// Bonus images load only when the block exists and is visible, because automatic loading
		// is off for this row.
		if (Item == null || this._bonusBlock == null || !this._bonusBlock.Visible) return;
		this._bonusBlock.LoadImage();
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.Changed -= this.CompetitionsChangedHandler;
	}

	protected override void ItemsChangedHandler(UpdateTypes type, List<int> list)
	{
		// Events that do not list this item's id are ignored; a Remove event runs the base handler
		// first and then cleans the row.
		if (Item == null || !list.Contains(Item.Id)) return;
		base.ItemsChangedHandler(type, list);
		if (type == UpdateTypes.Remove)
			Clean();
	}

	protected virtual void SetTopSize()
	{
		// Adds the 220-tall spacer at most once; subclasses may override this to size the top
		// differently.
		if (this.Spacing == null)
		{
			this.Spacing = this.AddChild(new VBorderSpacingControl(220), -1);
		}
	}

	protected override void CreateControls()
	{
		// Set before base.CreateControls, so that call already sees automatic loading turned off.
		AutoLoadImage = false;
		base.CreateControls();

		State = (int)ItemConst.State.Inventory;

		CoreBase.Game.CompetitionsManager.Changed += CompetitionsChangedHandler;
	}

	protected override void UpdateData()
	{
		base.UpdateData();

		if (Item == null)
			return;

		UseButtonText = Language.Common.Apply;
		UseFromStore = Language.Items_Store_Dialog.YouCantUseFromStore;
		this.UseButtonVisible = Item.IsUseShop;
		this.UseWarningVisible = !Item.IsUseShop;
		// Mass use needs an item that allows multiple applies, a visible Apply button and no
		// active tutorial.
		MassiveActionAvailable = Item.MultyApply && UseButtonVisible && !TutorialManager.Instance.IsTutorialActive;

		// The button flags above are set for every row; the bonus block and competition badge are
		// updated only for Instance rows.
		if (!Instance)
			return;

		UpdateBonusBlock();
		UpdateCompetitionBonus();
	}

	private void UpdateBonusBlock()
	{
		if (!Instance)
			return;

		// City skins show the block even without chest items, filled with the skin's boosts
		// instead of items.
		bool addBonusBlock = Item != null && (Item.ChestItems.Count > 0 || Item.Type == ItemType.CitySkin);

		if (addBonusBlock)
		{
			SetTopSize();

			if (this._bonusBlock == null)
			{
				this._bonusBlock = IoCSetup.Resolve<ShopItemBonusBlock>();
				this.AddChild(this._bonusBlock);
			}
			else
			{
				this._bonusBlock.Visible = true;
			}

			this._bonusBlock.CleanChilds();

			if (Item.Type != ItemType.CitySkin)
			{
				this._bonusBlock.FillItems(Item.ChestItems, AutoLoadImage);
			}
			else
			{
				DictionaryInfo.CityBoostSkin skin;
				// If the skin id is not in the dictionary, the block stays visible but empty,
				// because CleanChilds already ran.
				if (CoreBase.Game.Dictionary.CitySkins.TryGetValue(Item.Value, out skin))
				{
					System.Collections.Generic.Dictionary<int, double> boosts = skin.Boosts;
					this._bonusBlock.FillBoosts(boosts, AutoLoadImage);
				}
			}
		}
		else if (this._bonusBlock != null)
		{
			this._bonusBlock.Visible = false;
		}
	}

	private void UpdateCompetitionBonus()
	{
		int bonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.LootBoost);
		// The badge is enabled only after the forced tutorial, for faction point items, and when
		// the loot boost bonus is above zero; the percent text is updated either way.
		this.CompetitionBonus.Enabled = TutorialManager.Instance.ForceTutorialFinished && Item != null && Item.Type == ItemType.FactionPoint && bonus > 0;
		this.CompetitionBonusValue = String.Format("{0}", Helper.FormatPercent(bonus.ToString()));
	}

	private void CompetitionsChangedHandler()
	{
		UpdateCompetitionBonus();
	}
}
