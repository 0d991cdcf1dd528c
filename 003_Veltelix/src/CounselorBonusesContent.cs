/*
 * Builds a scrollable list of one counselor's bonuses: a passive-bonus group and an other-bonus
 * group, each shown under its own caption only when it has bonuses, with a spacing control between
 * them. CreateControls adds the borders and the scroll, fills the scroll once, then subscribes to
 * the counselor manager's change and armor-change events. Any change for this counselor rebuilds
 * the whole list, and Clean removes both subscriptions. Subclasses can replace the borders and the
 * group spacing through the virtual factories.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle;

public class CounselorBonusesContent : DynamicControl
{

    #region Constructors

    public CounselorBonusesContent(DictionaryInfo.Counselor counselor, string prefabName = null) : base(prefabName)
    {
      _counselor = counselor;
    }

    #endregion


    #region Base Overrides

    protected override void CreateControls()
    {
      base.CreateControls();

      IsFlexibleWidth = IsFlexibleHeight = true;

      AddTopBorder();
      _scroll = AddChild<Scroll>(new Scroll());
      AddBottomBorder();

      // UpdateData must run after the scroll exists, because it clears and fills it.
      UpdateData();

      CoreBase.Game.CounselorManager.CounselorChanged += CounselorChangedHandler;
      CoreBase.Game.CounselorManager.CounselorArmorChanged += CounselorArmorChangedHandler;
    }

    public override void Clean()
    {
      base.Clean();

      CoreBase.Game.CounselorManager.CounselorChanged -= CounselorChangedHandler;
      CoreBase.Game.CounselorManager.CounselorArmorChanged -= CounselorArmorChangedHandler;
    }

    #endregion


    #region Other Methods

    protected virtual void UpdateData()
    {
      // Clearing first makes rebuilds from the event handlers replace the list instead of
      // appending to it.
      _scroll.CleanChilds();

      string groupName = string.Empty;

      // This is null when TryGetCounselorData finds nothing; the groups and the second caption
      // below change their content in that case.
      Data.CounselorData counselorData = CoreBase.Game.User.CurrentCity.TryGetCounselorData(_counselor.Id);

      groupName = Language.Advisor.Ability;
      var passiveBonuseGroup = IoCSetup.Resolve<CounselorPassiveBonusesGroup>(_counselor, counselorData);
      if (passiveBonuseGroup.IsHasBonuses)
      {
        _scroll.AddChild(IoCSetup.Resolve<DetailTownStatisticsGroupsCaption>(groupName));
        _scroll.AddChild(passiveBonuseGroup);
      }
      else
      {
        // A group without bonuses is never added to the scroll, so it is cleaned here instead.
        passiveBonuseGroup.Clean();
        passiveBonuseGroup = null;
      }

      // The spacing is added even when one or both groups are left out.
      _scroll.AddChild(CreateBonusesGroupSpacing());

      // With city data the caption reads as plain bonuses; without it, the maximum-from-skills
      // caption is used.
      groupName = counselorData != null ? Language.Common.Bonuses : Language.Advisor.MaximumBonusesFromSkillsShaman;
      var otherBonusesGroup = IoCSetup.Resolve<CounselorOtherBonusesGroup>(_counselor, counselorData);
      if (otherBonusesGroup.IsHasBonuses)
      {
        _scroll.AddChild(IoCSetup.Resolve<DetailTownStatisticsGroupsCaption>(groupName));
        _scroll.AddChild(otherBonusesGroup);
      }
      else
      {
        otherBonusesGroup.Clean();
        otherBonusesGroup = null;
      }

      _scroll.Update();
    }

    protected virtual void AddTopBorder()
    {
      AddChild(new VBorderSpacingControl(14));
    }

    protected virtual void AddBottomBorder()
    {
      AddChild(new SpacingControl(0, 14));
    }

    protected virtual DynamicControl CreateBonusesGroupSpacing()
    {
      return new SpacingControl(0, 8);
    }

    private void CounselorChangedHandler(UpdateTypes type, Data.CounselorData data)
    {
      // The events fire for every counselor, and only changes to this one trigger a rebuild.
      if (data.Id != _counselor.Id) return;

      UpdateData();
    }

    private void CounselorArmorChangedHandler(Data.CounselorData data)
    {
      if (data.Id != _counselor.Id) return;

      UpdateData();
    }

    #endregion


    #region Variables

    protected Scroll                  _scroll;
    protected DictionaryInfo.Counselor _counselor ;

    #endregion
}
