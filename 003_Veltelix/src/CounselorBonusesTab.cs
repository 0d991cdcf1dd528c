
/// <summary>
/// Tab page that looks up the counselor by id and hosts a resolved CounselorBonusesContent at
/// flexible size. Whenever the tab becomes visible, it clears the counselor's RecentlyUpgraded flag
/// and the exclamation icon on its button. TabButton must therefore be assigned before the tab is
/// shown, as CounselorInfoPanel does right after adding it.
/// </summary>
public class CounselorBonusesTab : DynamicControl
{
    public TabButton TabButton;

    public CounselorBonusesTab(int counselorId)
      : base("EmptyControlWithBackground")
    {
      _counselor = CoreBase.Game.Dictionary.Counselors[counselorId];
    }

    protected override void CreateControls()
    {
      base.CreateControls();

      AddTopBorder();
      IsFlexibleWidth = IsFlexibleHeight = true;

      AddChild<CounselorBonusesContent>(IoCSetup.Resolve<CounselorBonusesContent>(_counselor));
    }

    protected virtual void AddTopBorder()
    {
    }

    protected override void VisibleChanged()
    {
      base.VisibleChanged();

      if (Visible)
      {
        CoreBase.Game.CounselorManager.CounselorsObtainInfo[_counselor.Id].RecentlyUpgraded = false;
        TabButton.IsExclamationIcon = false;
      }
    }

    protected DictionaryInfo.Counselor _counselor;
}
