/*
 * Shows one reward (a PresentData) as an icon cell, in a normal or small layout picked by the
 * constructor. CreateControls switches on the present type and takes the icon from the game
 * dictionaries by id, or from a built-in resource for gold coins. Jewels and runes both go through
 * InitStone, which flags the cell as a jewel, tints its material-class sprite and picks the icon
 * by level. Only rune fragments turn on the info icon, and only for them does ItemInfoClick open a
 * dialog with the fragment's rune.
 */
using System;
using System.Collections.Generic;
using DictionaryInfo;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;
using static Language;

public class MonsterItem : DynamicControl
{
    private readonly Property<Texture2D> _privateItemImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateMaterialClassProperty = new Property<Texture2D>();
    /// <summary>
    /// Set to true only by InitStone, that is, for jewel and rune rewards.
    /// </summary>
    private readonly Property<bool> _privateIsJewelProperty = new Property<bool>();
    private readonly Property<Vector3> _privateScaleItemProperty = new Property<Vector3>();
    /// <summary>
    /// Set to true only for rune fragments, the one type that ItemInfoClick acts on.
    /// </summary>
    private readonly Property<bool> _privateShowInfoIconProperty = new Property<bool>();

    /// <summary>
    /// isSmall only picks the layout path. The reward is stored for CreateControls, which reads it
    /// when the cell builds its contents.
    /// </summary>
    public MonsterItem(PresentData presentData, bool isSmall = false)
        : base(isSmall ? "Quest/MonsterItemSmall" : "Quest/MonsterItem")
    {
        PresentData = presentData;
    }

    #region Properties

    public Property<Texture2D> ItemImageProperty
    {
        get { return _privateItemImageProperty; }
    }

    public Texture2D ItemImage
    {
        get { return ItemImageProperty.GetValue(); }
        set { ItemImageProperty.SetValue(value); }
    }

    public Property<Texture2D> MaterialClassProperty
    {
        get { return _privateMaterialClassProperty; }
    }

    public Texture2D MaterialClass
    {
        get { return MaterialClassProperty.GetValue(); }
        set { MaterialClassProperty.SetValue(value); }
    }

    public Property<bool> IsJewelProperty
    {
        get { return _privateIsJewelProperty; }
    }

    public bool IsJewel
    {
        get { return IsJewelProperty.GetValue(); }
        set { IsJewelProperty.SetValue(value); }
    }

    public Property<Vector3> ScaleItemProperty
    {
        get { return _privateScaleItemProperty; }
    }

    public Vector3 ScaleItem
    {
        get { return ScaleItemProperty.GetValue(); }
        set { ScaleItemProperty.SetValue(value); }
    }

    public Property<bool> ShowInfoIconProperty
    {
        get { return _privateShowInfoIconProperty; }
    }

    public bool ShowInfoIcon
    {
        get { return ShowInfoIconProperty.GetValue(); }
        set { ShowInfoIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Written only by the constructor.
    /// </summary>
    public PresentData PresentData { get; private set; }
    #endregion

    #region Overrides of DynamicControl

    protected override void CreateControls()
    {
        base.CreateControls();

        // Any present type without a case here leaves the cell with no image set.
        switch (PresentData.Type)
        {
            case PresentType.Item:
                DictionaryInfo.Item item = CoreBase.Game.Dictionary.Items[PresentData.ItemId];
                SetImage(ItemImageProperty, item.IconURL);
                break;

            case PresentType.Material:
                DictionaryInfo.Material material = CoreBase.Game.Dictionary.Materials[PresentData.MaterialId];

                SetImage(ItemImageProperty, material.Icon);

                // An Undefined class gets no background. Otherwise the resource name ends in the
                // numeric enum value, so a class whose value is 3 loads
                // "materialClassBackground/material_background3".
                if (PresentData.MaterialClassType != MaterialClassType.Undefined)
                {
                    SetImageFromResource(MaterialClassProperty,
                    "materialClassBackground/material_background" + (int)PresentData.MaterialClassType, true);
                }
                break;

            case PresentType.GoldCoins:
                SetImageFromResource(ItemImageProperty, "market/market_money");
                break;

            case PresentType.Jewel:
                // Jewels and runes share InitStone because both dictionary entries are passed to
                // it as Stone.
                InitStone(CoreBase.Game.Dictionary.Jewels[PresentData.JewelryType]);
                break;

            case PresentType.Rune:
                InitStone(CoreBase.Game.Dictionary.Runes[PresentData.RuneType]);
                break;

            case PresentType.RuneFragment:
                // Turns on the info icon whose click is handled by ItemInfoClick.
                ShowInfoIcon = true;
                SetImage(ItemImageProperty, CoreBase.Game.Dictionary.RuneFragments[PresentData.RuneFragmentType].Icon);
                break;
        }
    }

    #endregion

    public void ItemInfoClick()
    {
        // Clicks on any other reward type do nothing, matching the cases where the info icon stays
        // hidden.
        if (PresentData.Type != PresentType.RuneFragment)
            return;

        PanelData data = new PanelData();
        // The dialog receives the fragment's rune, not the fragment itself, under the "stone" key.
        data.Set("stone", CoreBase.Game.Dictionary.RuneFragments[PresentData.RuneFragmentType].Rune);

        PanelManager.Instance.OpenPanel(typeof(RuneFragmentInformationDialog), data);
    }

    protected void InitStone(Stone stone)

    {
        IsJewel = true;

        // The layout may lack this sprite; Unity's bool conversion on the component skips the
        // tinting when it is missing.
        UISprite matClass = FindAndGetComponent<UISprite>("MaterialClass");
        if (matClass)
        {
            matClass.gameObject.SetActive(true);
            Color color;
            // The class colour comes as a hex string and is converted into the sprite tint.
            NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(PresentData.MaterialClassType), out color);
            matClass.color = color;
        }
        // The stone icon depends on the reward's material class, passed as the level.
        SetImage(ItemImageProperty, stone.GetIconByLevel(PresentData.MaterialClassType));
    }
}
