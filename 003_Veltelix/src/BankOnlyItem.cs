/*
 * Bank shop item that loads its image on creation and hides its buy button and price.
 */
using UnityEngine;

public class BankOnlyItem : ShopItem {


    public BankOnlyItem() : base("BankOnlyItem") {

    }

    protected override void CreateControls() {
        base.CreateControls();

        LoadImage();

    }

    protected override void InitVisibility() {
        BuyButtonVisible = false;
        PriceVisible = false;
    }
}
