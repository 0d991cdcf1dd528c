/*
 * Renders one reward row in the gift list, built from either an ItemData or a RuneFragmentData.
 * Each constructor stores only one source, and CreateControls fills the title, icon and count from
 * whichever source is non-null. The title is wrapped in the NGUI colour tag from RegularTextColor,
 * and the count is prefixed with "x". Subclasses can override the two fill methods and the colour.
 */
using Data;
using EZData;
using System;
using UnityEngine;

public class SnowmanGiftsItem : DynamicControl
{
    /// <summary>
    /// Set only by the ItemData constructor. If that constructor gets a null item, both sources
    /// stay null and CreateControls fills nothing.
    /// </summary>
    protected readonly ItemData _item;

    protected readonly RuneFragmentData _runeFragment;

    private readonly Property<string> _privateTitleProperty = new Property<string>();

    private readonly Property<string> _privateValueProperty = new Property<string>();

    /// <summary>
    /// The fill methods set Image, Title and Value, and set NotURLImage to false. NotURLImagePath,
    /// ImageBackground and ImageBackgroundVisible are not written by this class's own code.
    /// </summary>
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    private readonly Property<bool> _privateNotURLImageProperty = new Property<bool>();

    private readonly Property<string> _privateNotURLImagePathProperty = new Property<string>();

    private readonly Property<Texture2D> _privateImageBackgroundProperty = new Property<Texture2D>();

    private readonly Property<bool> _privateImageBackgroundVisibleProperty = new Property<bool>();

    public Property<string> TitleProperty
    {
        get
        {
            return this._privateTitleProperty;
        }
    }

    public string Title
    {
        get
        {
            return this.TitleProperty.GetValue();
        }
        set
        {
            this.TitleProperty.SetValue(value);
        }
    }

    public Property<string> ValueProperty
    {
        get
        {
            return this._privateValueProperty;
        }
    }

    public string Value
    {
        get
        {
            return this.ValueProperty.GetValue();
        }
        set
        {
            this.ValueProperty.SetValue(value);
        }
    }

    public Property<Texture2D> ImageProperty
    {
        get
        {
            return this._privateImageProperty;
        }
    }

    public Texture2D Image
    {
        get
        {
            return this.ImageProperty.GetValue();
        }
        set
        {
            this.ImageProperty.SetValue(value);
        }
    }

    public Property<bool> NotURLImageProperty
    {
        get
        {
            return this._privateNotURLImageProperty;
        }
    }

    public bool NotURLImage
    {
        get
        {
            return this.NotURLImageProperty.GetValue();
        }
        set
        {
            this.NotURLImageProperty.SetValue(value);
        }
    }

    public Property<string> NotURLImagePathProperty
    {
        get
        {
            return this._privateNotURLImagePathProperty;
        }
    }

    public string NotURLImagePath
    {
        get
        {
            return this.NotURLImagePathProperty.GetValue();
        }
        set
        {
            this.NotURLImagePathProperty.SetValue(value);
        }
    }

    public Property<Texture2D> ImageBackgroundProperty
    {
        get
        {
            return this._privateImageBackgroundProperty;
        }
    }

    public Texture2D ImageBackground
    {
        get
        {
            return this.ImageBackgroundProperty.GetValue();
        }
        set
        {
            this.ImageBackgroundProperty.SetValue(value);
        }
    }

    public Property<bool> ImageBackgroundVisibleProperty
    {
        get
        {
            return this._privateImageBackgroundVisibleProperty;
        }
    }

    public bool ImageBackgroundVisible
    {
        get
        {
            return this.ImageBackgroundVisibleProperty.GetValue();
        }
        set
        {
            this.ImageBackgroundVisibleProperty.SetValue(value);
        }
    }

    public SnowmanGiftsItem(ItemData item)
        : base("SnowmanGifts/Item")
    {
        _item = item;
    }

    public SnowmanGiftsItem(RuneFragmentData runeFragment)
        : base("SnowmanGifts/Item")
    {
        _runeFragment = runeFragment;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The two checks are independent, but with the constructors shown at most one of them can
        // pass.
        if (_item != null)
        {
            CreateAwardItem();
        }

        if (_runeFragment != null)
        {
            CreateAwardRuneFragment();
        }
    }

    protected virtual void CreateAwardItem()
    {
        // Language.Items.Name is indexed by item id. The trailing "[-]" closes the colour tag
        // opened by RegularTextColor.
        Title = RegularTextColor+Language.Items.Name[_item.Id]+"[-]";
        NotURLImage = false;
        // The icon is taken as a URL from the game dictionary entry with the same id.
        SetImage(ImageProperty, CoreBase.Game.Dictionary.Items[_item.Id].IconURL, false);
        // 'x' is a char, and char plus string concatenates, so the value is "x" followed by the
        // count formatted with "," as separator.
        Value = 'x' + Helper.FormatNumberWithSeparator(_item.Count, ",");
    }

    protected virtual void CreateAwardRuneFragment()
    {
        // The name comes from the fragment object itself, not from the Language tables.
        Title = RegularTextColor+_runeFragment.Fragment.Name+"[-]";
        NotURLImage = false;
        SetImage(ImageProperty, _runeFragment.Fragment.Icon, false);
        Value = 'x'+Helper.FormatNumberWithSeparator(_runeFragment.Count, ",");
    }

    /// <summary>
    /// NGUI colour markup put in front of every title; override it to recolour rows.
    /// </summary>
    protected virtual string RegularTextColor
    {
        get
        {
            return "[dca563]";
        }
    }
}
