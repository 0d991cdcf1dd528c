/*
 * Shop entry for boost items that shows a bonus panel for unlocked city skins and asks for
 * confirmation before using a boost that must be re-activated. CreateControls builds or reuses the
 * bonus block and fills it from the city skin's boosts. After a successful buy-and-use validation,
 * the next Use skips the confirmation dialog.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

internal class BuyableBoostItem : ResourceItem
{
    protected ShopItemBonusBlock _bonusBlock;

    public BuyableBoostItem()
        : base("GameItem")
    {
    }

    public override Transform ContentTransform
    {
        get { return InnerContent.transform; }
    }

    private bool _isBuyAndUse = false;

    protected override void CreateControls()
    {
        base.CreateControls();

        if (Item.Type == ItemType.CitySkinUnlocked)
        {
            // The block is created once and reused on later rebuilds, so the top and bottom
            // spacing are added only when it is first created.
            if (_bonusBlock == null)
            {
                AddTopSpacing();

                _bonusBlock = IoCSetup.Resolve<ShopItemBonusBlock>();
                AddChild(_bonusBlock, -1);

                AddBottomSpacing();
            }
            else
            {
                _bonusBlock.Visible = true;
            }

            var boosts = CoreBase.Game.Dictionary.CitySkins[Item.Value].Boosts;
            _bonusBlock.FillBoosts(boosts, AutoLoadImage);
        }
    }

    protected virtual void AddBottomSpacing()
    {
    }

    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(220));
    }

    public override void Use()
    {
        if (!_isBuyAndUse)
        {
            var boostType = DataHelper.ItemTypeToBoostType(Item);
            // A boost that must be re-activated gets a confirmation dialog and returns without
            // calling base.Use; confirming fires the use click (not paid with money).
            if (DataHelper.HasToReActiveBoost(Item))

            {
                PanelManager.ShowActivateBoostDialog(Item, boostType, () => FireUseClick(false));
                SoundManager.Instance.PlaySoundByName("click_base");
                return;
            }
        }
        // The flag is cleared here so that one buy-and-use skips the dialog for only a single
        // call.
        _isBuyAndUse = false;
        base.Use();
    }

    protected override void BuyAndUseValided(bool result)
    {
        if (result) 
            _isBuyAndUse = true;

        base.BuyAndUseValided(result);
    }
}
