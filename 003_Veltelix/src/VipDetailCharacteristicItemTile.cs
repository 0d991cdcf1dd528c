/*
 * Variant of the characteristic row built from the "BuyVipAccount/CharacteristicItem" prefab; it
 * adds a bindable IsDark flag and takes all value formatting from the base class.
 */
using UnityEngine;

public class VipDetailCharacteristicItemTile : VipCharacteristicItemTile
{
    private readonly EZData.Property<bool> _privateIsDarkProperty = new EZData.Property<bool>();
    public VipDetailCharacteristicItemTile(string prefab = "BuyVipAccount/CharacteristicItem", VipLevelBoostData data = null)
        : base(prefab, null)
    {
        VipLevelBoostData = data;
    }

    public EZData.Property<bool> IsDarkProperty => _privateIsDarkProperty;
    public bool IsDark
    {
        get { return IsDarkProperty.GetValue(); }
        set { IsDarkProperty.SetValue(value); }
    }
}
