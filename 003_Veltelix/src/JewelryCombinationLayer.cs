/*
 * Shows the progress of one running stone craft as a bound UI layer, with icon, result name, class
 * name and colour, time left and a progress bar. The constructor fills the icon and name from the
 * craft data. CreateControls then reads the StoneProvider from Data, which CancelClick relies on,
 * so that action can only follow control creation. Each progress update recomputes time left, bar
 * fill and whether free boost is allowed, and the layer cleans itself once at most one second
 * remains. Cancel asks for confirmation first, while boost and free boost pass the current city
 * and craft key on directly.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class JewelryCombinationLayer : ProgressBlock
{
    /// <summary>
    /// Craft record read by every progress update and action; its Key identifies this craft to the
    /// provider and the panel manager.
    /// </summary>
    protected readonly Data.StoneCraftData _craftData;
    protected readonly MaterialClassType _classType;
    private UISprite _classSprite;
    private StoneProvider _stoneProvider;
    /// <summary>
    /// Size given at construction and used only for the first placement; later layouts follow the
    /// parent widget's size instead.
    /// </summary>
    private readonly Point _parentSize;
    private readonly EZData.Property<Texture2D> _privateJewelImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> JewelImageProperty { get { return _privateJewelImageProperty; } }
    public Texture2D JewelImage { get { return JewelImageProperty.GetValue(); } set { JewelImageProperty.SetValue(value); } }
    private readonly EZData.Property<string> _privateResultNameProperty = new EZData.Property<string>();
    public EZData.Property<string> ResultNameProperty { get { return _privateResultNameProperty; } }
    public string ResultName { get { return ResultNameProperty.GetValue(); } set { ResultNameProperty.SetValue(value); } }
    private readonly EZData.Property<string> _privateResultClassNameProperty = new EZData.Property<string>();
    public EZData.Property<string> ResultClassNameProperty { get { return _privateResultClassNameProperty; } }
    public string ResultClassName { get { return ResultClassNameProperty.GetValue(); } set { ResultClassNameProperty.SetValue(value); } }
    private readonly EZData.Property<Texture2D> _privateJewelClassProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> JewelClassProperty { get { return _privateJewelClassProperty; } }
    public Texture2D JewelClass { get { return JewelClassProperty.GetValue(); } set { JewelClassProperty.SetValue(value); } }
    public JewelryCombinationLayer(Data.StoneCraftData craftData, Point parentSize, MaterialClassType classType)
        : base("BuildingsPanel/Jewelry/Combination/CombineProgress")
    {
        _craftData = craftData;
        _parentSize = parentSize;
        _classType = classType;
        // Kept out of the parent's automatic layout because the layer places itself over the
        // parent.
        ExcludeFromLayout = true;
        
        SetImage(JewelImageProperty, craftData.Stone.GetIconByLevel(classType));
        ResultName = craftData.Stone.Name;
    }

    public void InfoClick()
    {
        PanelData data = new PanelData();
        data.Set("state", JewelryInformationDialog.JewelryInformationState.Information);
        data.Set("class", _classType);
        data.Set("stone", _craftData.Stone);
        PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), data, -1);
    }

    protected virtual void SetResultClassName()
    {
        ResultClassName = StoneProvider.GetProviderByStone(_craftData.Stone).TextProvider.ClassName(_classType);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _stoneProvider = Data.Get<StoneProvider>("stoneProvider");
        SetResultClassName();
        // Centres the layer horizontally: a parent 600 wide gives x = -300 with width 600.
        SetPositionAndRect(-_parentSize.X / 2, 0, _parentSize.X, _parentSize.Y, true);
        Title = _stoneProvider.TextProvider.CombineStoneCaption;
        InitClassSprite();
    }

    protected virtual void InitClassSprite()
    {
        // Two prefab layouts are tried, with the sprite either directly under Panel/Icon or under
        // Panel/IconAnchor; when neither exists, the colour step is skipped.
        _classSprite = FindAndGetComponent<UISprite>("Panel/Icon/MaterialClass") ?? FindAndGetComponent<UISprite>("Panel/IconAnchor/Icon/MaterialClass");
        if (_classSprite)
        {
            Color classColor;
            NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(_classType), out classColor);
            _classSprite.color = classColor;
        }
    }

    protected override void UpdateProgressTime()
    {
        base.UpdateProgressTime();

        int count = _craftData.Count;

        // Free boost is offered while remaining time is below the free speedup allowance times the
        // item count; for example, an allowance of 300 seconds and 3 items enables it under 900
        // seconds.
        FreeBoostEnabled = _craftData.RemainingTime < DataHelper.GetFreeSpeedupSeconds(FreeSpeedupProcessType.Undefined) * count;
        TimeLeft = Helper.SecondsToString(_craftData.RemainingTime);
        // Bar fill is elapsed time divided by total time.
        ScrollValue = (_craftData.TotalTime - _craftData.RemainingTime) / _craftData.TotalTime;
        // At one second or less the layer removes itself instead of waiting for the remaining time
        // to reach zero.
        if (_craftData.RemainingTime <= 1)
        {
            Clean();
        }
    }

    protected override void CustomUpdateLayout()
    {
        // Without a parent there is no width to follow, so the current placement stays.
        if (Parent == null)
            return;
        SetPositionAndRect(-Parent.UIWidget.width / 2, 0, Parent.UIWidget.width, Parent.UIWidget.height, true);
    }

    public override void CancelClick()
    {
        // Yes closes the dialog, cancels the craft through the provider and plays the close sound;
        // No plays the sound and closes the dialog.
        PanelManager.OpenAlertDialog(Language.Message.Attention,
                                 _stoneProvider.TextProvider.CombineStoneAbortProcess,
                                 () =>
                                 {
                                     PanelManager.Back();
                                     _stoneProvider.CancelStoneCraft(CoreBase.Game.User.CurrentCityId, _craftData.Key);
                                     SoundManager.Instance.PlaySoundByName("window_close", false, "gem_combine_finish");
                                 }, Language.Common.Yes, () =>
                                 {
                                     SoundManager.Instance.PlaySoundByName("window_close", false);
                                     PanelManager.Back();
                                 }, Language.Common.Noo);
    }

    public override void BoostClick()
    {
        PanelManager.StoneCraftSpeedup(CoreBase.Game.User.CurrentCityId, _craftData.Key, _stoneProvider);
    }

    public override void FreeBoostClick()
    {
        base.FreeBoostClick();

        // The base handler always runs first; the provider is called only when craft data exists
        // and still allows free acceleration.
        if (_craftData == null || _craftData.FreeAccelerateDisabled())
            return;

        // The provider is fetched from Data again here instead of using the _stoneProvider field.
        StoneProvider stoneProvider = Data.Get<StoneProvider>("stoneProvider");
        stoneProvider.CompleteStoneCraft(CoreBase.Game.User.CurrentCityId, _craftData.Key);
    }
}
