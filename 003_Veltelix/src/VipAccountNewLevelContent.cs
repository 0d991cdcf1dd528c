/*
 * Builds the screen shown when the user reaches a new VIP level, from the
 * "BuyVipAccount/NewVipLevel" prefab. Each displayed value lives in an EZData property, exposed
 * both as the Property object for binding and as a plain get/set wrapper, so assigning the wrapper
 * updates whatever the prefab binds to it. CreateControls fills the fixed texts from Language and
 * the user's VipStatusData, then queues the "crown" sound 50 frames later. FrameUpdate rewrites
 * the countdown text every frame. The two click handlers either go back through PanelManager or
 * open the VIP info panel.
 */
using UnityEngine;

public class VipAccountNewLevelContent : DynamicControl
{
    /// <summary>
    /// Backing stores for the bindable values; they are readonly, so the Property objects handed
    /// out below never change and only their values do.
    /// </summary>
    private readonly EZData.Property<string> _privateYouReachedTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateNewLevelTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateLevelTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTimerTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateMoreButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCloseButtonTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Two alternative close buttons; CloseButtonGameObject picks one of them by IsAnimation.
    /// </summary>
    private readonly EZData.Property<GameObject> _privateAnimatedCloseButtonGameObjectProperty = new EZData.Property<GameObject>();
    private readonly EZData.Property<GameObject> _privateStaticCloseButtonGameObjectProperty = new EZData.Property<GameObject>();
    private readonly EZData.Property<int> _privateLevelNumberProperty = new EZData.Property<int>();
    private readonly EZData.Property<bool> _privateIsAnimationProperty = new EZData.Property<bool>();
    
    public EZData.Property<string> YouReachedTextProperty => _privateYouReachedTextProperty;
    public string YouReachedText
    {
      get { return YouReachedTextProperty.GetValue(); }
      set { YouReachedTextProperty.SetValue(value); }
    }
    public EZData.Property<string> NewLevelTextProperty => _privateNewLevelTextProperty;
    public string NewLevelText
    {
      get { return NewLevelTextProperty.GetValue(); }
      set { NewLevelTextProperty.SetValue(value); }
    }
    public EZData.Property<string> LevelTextProperty => _privateLevelTextProperty;
    public string LevelText
    {
      get { return LevelTextProperty.GetValue(); }
      set { LevelTextProperty.SetValue(value); }
    }
    public EZData.Property<string> DescriptionTextProperty => _privateDescriptionTextProperty;
    public string DescriptionText
    {
      get { return DescriptionTextProperty.GetValue(); }
      set { DescriptionTextProperty.SetValue(value); }
    }
    public EZData.Property<string> TimerTextProperty => _privateTimerTextProperty;
    public string TimerText
    {
      get { return TimerTextProperty.GetValue(); }
      set { TimerTextProperty.SetValue(value); }
    }
    public EZData.Property<string> MoreButtonTextProperty => _privateMoreButtonTextProperty;
    public string MoreButtonText
    {
      get { return MoreButtonTextProperty.GetValue(); }
      set { MoreButtonTextProperty.SetValue(value); }
    }
    public EZData.Property<string> CloseButtonTextProperty => _privateCloseButtonTextProperty;
    public string CloseButtonText
    {
      get { return CloseButtonTextProperty.GetValue(); }
      set { CloseButtonTextProperty.SetValue(value); }
    }
    public EZData.Property<GameObject> AnimatedCloseButtonGameObjectProperty => _privateAnimatedCloseButtonGameObjectProperty;
    public GameObject AnimatedCloseButtonGameObject
    {
      get { return AnimatedCloseButtonGameObjectProperty.GetValue(); }
      set { AnimatedCloseButtonGameObjectProperty.SetValue(value); }
    }
    public EZData.Property<GameObject> StaticCloseButtonGameObjectProperty => _privateStaticCloseButtonGameObjectProperty;
    public GameObject StaticCloseButtonGameObject
    {
      get { return StaticCloseButtonGameObjectProperty.GetValue(); }
      set { StaticCloseButtonGameObjectProperty.SetValue(value); }
    }
    public EZData.Property<int> LevelNumberProperty => _privateLevelNumberProperty;
    public int LevelNumber
    {
      get { return LevelNumberProperty.GetValue(); }
      set { LevelNumberProperty.SetValue(value); }
    }

    /// <summary>
    /// IsAnimation is re-read on every get, so changing it later switches which of the two stored
    /// buttons is returned.
    /// </summary>
    public GameObject CloseButtonGameObject
    {
        get { return IsAnimation ? AnimatedCloseButtonGameObject : StaticCloseButtonGameObject; }
    }

    public EZData.Property<bool> IsAnimationProperty => _privateIsAnimationProperty;
    public bool IsAnimation
    {
      get { return IsAnimationProperty.GetValue(); }
      set { IsAnimationProperty.SetValue(value); }
    }


    /// <summary>
    /// isAnimation defaults to false, so without an argument CloseButtonGameObject yields the
    /// static button.
    /// </summary>
    public VipAccountNewLevelContent(bool isAnimation = false) : base("BuyVipAccount/NewVipLevel")
    {
        IsAnimation = isAnimation;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        YouReachedText = Language.Vip_GettingNewLevel_Screen.YouReached;
        NewLevelText = Language.Vip_GettingNewLevel_Screen.NewVipLevel;
        // Virtual hook for the level line; the base version formats the VIP Id with a digit
        // separator, while the description below uses the raw Id.
        InitLevelText();
        DescriptionText = string.Format(Language.Vip_GettingNewLevel_Screen.YouGetVipStatusOfNLevelAndCanUseCorrespondingBonusesDuring24hours, CoreBase.Game.User.VipStatusData.Id);
        MoreButtonText = Language.Common.Information;
        CloseButtonText = Language.Common.Close;

        // The sound is deferred by 50 frames through Helper.WaitFrame instead of playing as soon
        // as the controls are built.
        Helper.WaitFrame(50, () =>
        {
            SoundManager.Instance.PlaySoundByName("crown", string.Empty);
        });
    }

    protected virtual void InitLevelText() {
        // The VipStatusData Id is passed through FormatNumberWithSeparator and placed into the
        // localized NewLevel pattern as its argument.
        LevelText = string.Format(Language.Vip_GettingNewLevel_Screen.NewLevel, Helper.FormatNumberWithSeparator(CoreBase.Game.User.VipStatusData.Id));
    }

    protected override void FrameUpdate()
    {
      base.FrameUpdate();
        // Game is compared through UnityEngine.Object so Unity's overloaded null check applies; if
        // Game, User or VipStatusData is missing, TimerText keeps its last value.
        if ((Object) CoreBase.Game == (Object) null || CoreBase.Game.User == null || CoreBase.Game.User.VipStatusData == null)
        return;
      // Rewritten every frame, so the countdown advances as RemainingTime decreases.
      TimerText = Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime);
    }

  public void OnCloseClick()
  {
    SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
    PanelManager.Back();
  }

  /// <summary>
  /// Virtual so a subclass can replace what the more button opens.
  /// </summary>
  public virtual void OnMoreClick()
  {
    SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
    // The panel type comes from IoCSetup.ResolveType, and the panel is opened with null PanelData.
    PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<VipAccountInfoPanel>(), (PanelData) null);
  }
}
