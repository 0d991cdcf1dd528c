/*
 * Icon block for one stone at one material class, showing its image, name, class name, a
 * colour-tagged count and a class-tinted frame sprite. CreateControls fills these from the
 * constructor values, then subscribes to the stone's StoneProvider for craft and stone changes.
 * Each change re-reads the owned count for this class through UpdateState. Clean removes both
 * listeners before the base cleanup runs. The count block can be hidden, and PreferableSize passes
 * that flag to the size controller so that layout accounts for it.
 */
using System;
using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

[Serializable]
public class JewelryInformationIcon : DynamicControl
{
    #region Fields

    /// <summary>
    /// Frame sprite tinted by class. It stays null when the prefab lacks the expected path.
    /// </summary>
    private UISprite _classSprite;

    #endregion Fields

    #region Properties

    /// <summary>
    /// Each Property and accessor pair below is an EZData binding read by the prefab.
    /// </summary>
    private readonly Property<bool> _privateHideCountBlockProperty = new Property<bool>();
    public Property<bool> HideCountBlockProperty
    {
        get { return _privateHideCountBlockProperty; }
    }

    public bool HideCountBlock
    {
        get { return HideCountBlockProperty.GetValue(); }
        set { HideCountBlockProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    private readonly Property<string> _privateStoneCountProperty = new Property<string>();
    public Property<string> StoneCountProperty
    {
        get { return _privateStoneCountProperty; }
    }

    public string StoneCount
    {
        get { return StoneCountProperty.GetValue(); }
        set { StoneCountProperty.SetValue(value); }
    }

    private readonly Property<string> _privateStoneNameProperty = new Property<string>();
    public Property<string> StoneNameProperty
    {
        get { return _privateStoneNameProperty; }
    }

    public string StoneName
    {
        get { return StoneNameProperty.GetValue(); }
        set { StoneNameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateStoneTypeProperty = new Property<string>();
    public Property<string> StoneTypeProperty
    {
        get { return _privateStoneTypeProperty; }
    }

    public string StoneType
    {
        get { return StoneTypeProperty.GetValue(); }
        set { StoneTypeProperty.SetValue(value); }
    }

    #endregion Properties

    #region Overrides

    public override Point PreferableSize
    {
        get
        {
            // The parameter is set on every read, so the computed size always reflects the current
            // HideCountBlock.
            _preferableSizeController.SetParameter("HideCountBlock", HideCountBlock);
            return base.PreferableSize;
        }
    }

    #endregion Overrides

    #region Fields

    /// <summary>
    /// Constructor values. Count only seeds the first display; later counts come from the provider.
    /// </summary>
    protected readonly MaterialClassType ClassType;
    protected readonly DictionaryInfo.Stone Stone;
    protected readonly bool CountEnabled;
    protected readonly int Count;

    #endregion Fields

    #region ClassMethods

    public JewelryInformationIcon(DictionaryInfo.Stone stone, MaterialClassType classType, bool countEnabled, int count = 0)
        : base("BuildingsPanel/Jewelry/JewelInfo/JewelryStoneDetailsIconBlock")
    {
        CountEnabled = countEnabled;
        ClassType = classType;
        Stone = stone;
        Count = count;
    } 

    #endregion ClassMethods

    #region Methods

    protected virtual void UpdateCount(int count)
    {
        // Four or more, or any Legendary amount, gets the [FFE49C] tag, and fewer gets [FF0000].
        // For example, 3 of a non-Legendary class becomes "[FF0000]x" followed by the formatted 3.
        // The threshold of four matches the fuse check in JewleryCombineButtons.
        if (count >= 4 || ClassType == MaterialClassType.Legendary)
        {
            StoneCount = "[FFE49C]x" + Helper.FormatNumberWithSeparator(count);
        }
        else
        {
            StoneCount = "[FF0000]x" + Helper.FormatNumberWithSeparator(count);
        }
    }

    protected void UpdateState()
    {
        // The provider is looked up again on each call. If it has no data for the stone type, or
        // no entry for this class, the previous count stays.
        Data.StoneData stoneData = StoneProvider.GetProviderByStone(Stone).GetStoneData(Stone.Type);
        if (stoneData != null && stoneData.Classes.ContainsKey(ClassType))
        {
            UpdateCount(stoneData.Classes[ClassType]);
        }
    }

    protected virtual string FormatMaterialClassType(MaterialClassType classType)
    {
        return StoneProvider.GetProviderByStone(Stone).TextProvider.ClassName(classType);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The icon is chosen by class, so the same stone shows a different image per class.
        SetImage(ImageProperty, Stone.GetIconByLevel(ClassType));

        StoneName = Stone.Name;

        StoneType = FormatMaterialClassType(ClassType);

        UpdateCount(Count);

        // Hidden when the caller turned counting off; the count text is still set above.
        HideCountBlock = !CountEnabled;

        InitClassSprite();

        StoneProvider providerByStone = StoneProvider.GetProviderByStone(Stone);
        providerByStone.AddCraftChangedListener(StoneCraftChangedHandler);
        providerByStone.AddChangedListener(JewelChangedHandler);
    }

    protected virtual void InitClassSprite()
    {
        _classSprite = FindAndGetComponent<UISprite>("BackUp/IconBack/MaterialClass");
        // Unity's overloaded bool test also catches a missing component, in which case tinting is
        // skipped.
        if (!_classSprite)
        {
            return;
        }

        Color color;
        NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(ClassType, false), out color);
        _classSprite.color = color;
    }

    public override void Clean()
    {
        // Listeners are removed from the same provider lookup used in CreateControls, before the
        // base cleanup runs.
        StoneProvider providerByStone = StoneProvider.GetProviderByStone(Stone);
        providerByStone.RemoveCraftChangedListener(StoneCraftChangedHandler);
        providerByStone.RemoveChangedListener(JewelChangedHandler);

        base.Clean();
    }

    #endregion Methods

    #region HandlerMethods

    private void JewelChangedHandler()
    {
        UpdateState();
    }

    private void StoneCraftChangedHandler(UpdateTypes type, string data)
    {
        UpdateState();
    }

    #endregion HandlerMethods
}
