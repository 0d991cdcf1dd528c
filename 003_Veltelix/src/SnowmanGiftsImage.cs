/*
 * Shows the header picture for a mass gift opening. The image path is chosen from the itemId in
 * Data and passed to SetImage.
 */
using UnityEngine;
using Data;
using System.Collections.Generic;
using EZData;

public class SnowmanGiftsImage : DynamicControl
{
    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

    public Property<Texture2D> IconProperty
    {
        get
        {
            return this._privateIconProperty;
        }
    }

    public Texture2D Icon
    {
        get
        {
            return this.IconProperty.GetValue();
        }
        set
        {
            this.IconProperty.SetValue(value);
        }
    }

    public SnowmanGiftsImage()
        : base("SnowmanGifts/Image")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        string imagePath = GetImagePath();
        SetImage(IconProperty, imagePath, false);
    }

    /// <summary>
    /// Falls back step by step: an unknown itemId gives the default chest path, and an item with a
    /// non-empty MassOpenImage uses that value.
    /// </summary>
    protected virtual string GetImagePath()
    {
        string path = "resources/mail_headers/chests_mass_opening.unity3d";
        int itemId = Data.Get<int>("itemId");
        DictionaryInfo.Item item;
        if (!CoreBase.Game.Dictionary.Items.TryGetValue(itemId, out item))
            return path;

        if (!string.IsNullOrEmpty(item.MassOpenImage))
            return item.MassOpenImage;

        // Reached only when the item exists but has no MassOpenImage of its own. Here
        // ThroneMonsters gets the megamonsters path and every other type gets the default.
        GiftItemType itemType = DataHelper.GetGiftItemType(Data.Get<int>("itemId"));

        switch (itemType)
        {
            case GiftItemType.ThroneMonsters:
                return "resources/mail_headers/chests_mass_opening_megamonsters.unity3d";
            default:
                return path;
        }
    }
}
