
/// <summary>
/// Captioned panel for one counselor, which reads the counselor id and the initial tab index from
/// its Data. CreateControls builds info, skills and bonuses tabs in that order, gives the last two
/// their buttons, selects the requested tab and refreshes the badges. UpdatePoints sets the skills
/// counter to the city's unspent skill points, or 0 when there is no city data. It shows the
/// bonuses exclamation only when data exists and the counselor was recently upgraded. It reruns
/// when another panel closes while this one is active and when this counselor changes; Clean
/// removes both subscriptions.
/// </summary>
public class CounselorInfoPanel : CaptionPanel
{
  public CounselorInfoPanel()
  {
  }

  #region Variables

  protected DictionaryInfo.Counselor _counselor;
  protected TabButton _skillsTabButton;
  protected TabButton _bonusesTabButton;
  protected TabControl _tabs;

  #endregion

  #region Properties

  protected virtual string SkillsTabCounterSprite { get { return "green_1"; } }

  #endregion

  protected virtual void TopBorder() { }

  #region Base Overrides

  protected override void CreateControls()
  {
    base.CreateControls();

    DontCleanPanel = true;
    int counselorId = Data.Get<int>("counselorId");

    _counselor = CoreBase.Game.Dictionary.Counselors[counselorId];
    Caption = _counselor.Name;

    _tabs = new TabControl("TabButton", "TabControl", null);
    AddChild(_tabs);

    TopBorder();

    TabButton infoTabButton = _tabs.AddTab(IoCSetup.Resolve<CounselorInfoTab>(counselorId), TabButtonIcons.Counselors, null);
    infoTabButton.Text = Language.Advisor.AdviserBtn;

    var skillsTab = IoCSetup.Resolve<CounselorSkillsTab>(counselorId);
    _skillsTabButton = _tabs.AddTab(skillsTab, TabButtonIcons.CounselorSkills, "HeroSkillsTabButton");
    _skillsTabButton.CounterSpriteIcon = SkillsTabCounterSprite;
    _skillsTabButton.Text = GetSkillsText();

    skillsTab.TabButton = _skillsTabButton;

    var bonusesTab = IoCSetup.Resolve<CounselorBonusesTab>(counselorId);
    _bonusesTabButton = _tabs.AddTab(bonusesTab, TabButtonIcons.CounselorBonuses, null);
    _bonusesTabButton.Text = Language.Common.Bonuses;

    bonusesTab.TabButton = _bonusesTabButton;

    var tabIndex = Data.Get<int>("tabIndex");
    _tabs.SetSelectedIndex(tabIndex, true);

    UpdatePoints();

    PanelManager.Instance.PanelClosed += PanelClosedHandler;
    CoreBase.Game.CounselorManager.CounselorChanged += CounselorChangedHandler;
  }

  public override void Clean()
  {
    base.Clean();

    PanelManager.Instance.PanelClosed -= PanelClosedHandler;
    CoreBase.Game.CounselorManager.CounselorChanged -= CounselorChangedHandler;
  }

  private void PanelClosedHandler(DynamicControl panel)
  {
    if (PanelManager.Instance.ActivePanel != this) return;

    UpdatePoints();
  }

  private void CounselorChangedHandler(UpdateTypes type, Data.CounselorData data)
  {
    if (data.Id != _counselor.Id) return;

    UpdatePoints();
  }

  #endregion

  private void UpdatePoints()
  {
    Data.CounselorData counselorData = CoreBase.Game.User.CurrentCity.TryGetCounselorData(_counselor.Id);
    int counselorPoints = counselorData != null ? counselorData.SkillPoints : 0;

    _skillsTabButton.Counter = counselorPoints;
    _skillsTabButton.UpdateCounter();

    _bonusesTabButton.IsExclamationIcon = counselorData != null && CoreBase.Game.CounselorManager.CounselorsObtainInfo[_counselor.Id].RecentlyUpgraded;
    _bonusesTabButton.UpdateCounter();
  }

  protected virtual string GetSkillsText() { return Language.Common.Skills; }
}
