/*
 * An info block with eight text properties, which hold the titles and values for building type,
 * level, search radius and found result. CreateControls fills the four titles from localization
 * and starts radius and result at "0". The two change methods each play a click sound, then open a
 * building type or level selection dialog. Both dialogs are handed the same PanelData that the
 * constructor stored.
 */
using EZData;

public class SentinelNavigationInfoBlock : BaseBlock
{
  /// <summary>
  /// Only passed on to the selection dialogs; nothing in this block reads its contents.
  /// </summary>
  private PanelData _data;

  /// <summary>
  /// Each text has a readonly EZData Property that a view can bind to. A string wrapper below reads
  /// and writes through that Property, so setting the wrapper updates the bound value.
  /// </summary>
  private readonly Property<string> _privateTypeTitleTextProperty = new Property<string>();

  private readonly Property<string> _privateLevelTitleTextProperty = new Property<string>();

  private readonly Property<string> _privateTypeTextProperty = new Property<string>();

  private readonly Property<string> _privateLevelTextProperty = new Property<string>();

  private readonly Property<string> _privateRadiusTextProperty = new Property<string>();

  private readonly Property<string> _privateRadiusTitleTextProperty = new Property<string>();

  private readonly Property<string> _privateResultTextProperty = new Property<string>();

  private readonly Property<string> _privateResultTitleTextProperty = new Property<string>();

  public SentinelNavigationInfoBlock(PanelData data) : base("SentinelPanel/NavigationInfo")
  {
    _data = data;
  }

  public Property<string> TypeTitleTextProperty
  {
    get { return _privateTypeTitleTextProperty; }
  }

  public string TypeTitleText
  {
    get { return TypeTitleTextProperty.GetValue(); }
    set { TypeTitleTextProperty.SetValue(value); }
  }

  public Property<string> LevelTitleTextProperty
  {
    get { return _privateLevelTitleTextProperty; }
  }

  public string LevelTitleText
  {
    get { return LevelTitleTextProperty.GetValue(); }
    set { LevelTitleTextProperty.SetValue(value); }
  }

  public Property<string> TypeTextProperty
  {
    get { return _privateTypeTextProperty; }
  }

  public string TypeText
  {
    get { return TypeTextProperty.GetValue(); }
    set { TypeTextProperty.SetValue(value); }
  }

  public Property<string> LevelTextProperty
  {
    get { return _privateLevelTextProperty; }
  }

  public string LevelText
  {
    get { return LevelTextProperty.GetValue(); }
    set { LevelTextProperty.SetValue(value); }
  }

  public Property<string> RadiusTextProperty
  {
    get { return _privateRadiusTextProperty; }
  }

  public string RadiusText
  {
    get { return RadiusTextProperty.GetValue(); }
    set { RadiusTextProperty.SetValue(value); }
  }

  public Property<string> RadiusTitleTextProperty
  {
    get { return _privateRadiusTitleTextProperty; }
  }

  public string RadiusTitleText
  {
    get { return RadiusTitleTextProperty.GetValue(); }
    set { RadiusTitleTextProperty.SetValue(value); }
  }

  public Property<string> ResultTextProperty
  {
    get { return _privateResultTextProperty; }
  }

  public string ResultText
  {
    get { return ResultTextProperty.GetValue(); }
    set { ResultTextProperty.SetValue(value); }
  }

  public Property<string> ResultTitleTextProperty
  {
    get { return _privateResultTitleTextProperty; }
  }

  public string ResultTitleText
  {
    get { return ResultTitleTextProperty.GetValue(); }
    set { ResultTitleTextProperty.SetValue(value); }
  }

  protected override void CreateControls()
  {
    // Base setup runs before any of the texts are assigned.
    base.CreateControls();

    TypeTitleText = Language.WatchTower_Dialog.BuildingType;
    LevelTitleText = Language.WatchTower_Dialog.BuildingLevel;
    RadiusTitleText = Language.WatchTower_Dialog.RadiusSearch;
    ResultTitleText = Language.WatchTower_Dialog.Found;
    // Type and level texts are not set here; radius and result hold "0" until other code writes to
    // them.
    RadiusText = "0";
    ResultText = "0";
  }

  public virtual void ChangeBuildingType()
  {
    // The sound plays before the dialog opens. ChangeLevelType follows the same order and passes
    // the same _data.
    SoundManager.Instance.PlaySoundByName("click_base");
    PanelManager.Instance.OpenPanel(typeof(SelectBuildingTypeDialog), _data);
  }

  public virtual void ChangeLevelType()
  {
    SoundManager.Instance.PlaySoundByName("click_base");
    PanelManager.Instance.OpenPanel(typeof(SelectBuildingLevelDialog), _data);
  }
}
