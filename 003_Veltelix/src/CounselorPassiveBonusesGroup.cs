/*
 * Shows a counselor's passive skills as a grid. There is one column per passive skill of the
 * start-quality upgrade, headed by the effect name and holding a row of items. The row has one
 * item per quality upgrade, showing that skill's value at that quality. The item for the
 * counselor's current quality is marked selected, and with no city data none is. IsHasBonuses
 * depends only on the start quality's passive skills.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Пассивные бонусы верховнго.
/// </summary>
public class CounselorPassiveBonusesGroup : CounselorBonusesGroup
{
  public CounselorPassiveBonusesGroup(DictionaryInfo.Counselor counselor, Data.CounselorData counselorData, string prefabName = null)
      : base(counselor, counselorData, prefabName)
  {
    // These keys drive the columns, and the per-quality lookup below indexes every upgrade's
    // PassiveSkills by the same keys.
    _passiveSkills = _counselor.QualityUpgrades[_counselor.StartQuality].PassiveSkills;
  }

  public override bool IsHasBonuses { get { return (_passiveSkills.Count > 0); } }

  protected virtual DynamicControl CreateQualityItemsSpacing()
  {
    return new SpacingControl(24 /*item icon size*/, 1);
  }

  protected virtual void AddHead(DetailTownStatisticsGroup group, DictionaryInfo.Effect effect)
  {
    _helper.CreateHead(group, LanguageHelper.GetEffectBonusName(effect));
  }

  protected virtual HorizontalLayout AddHorizontalLayout()
  {
    return new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
  }

  protected override void CreateControls()
  {
    base.CreateControls();

    foreach (var passiveSkillPair in _passiveSkills)
    {
      var passiveSkill = passiveSkillPair.Value;
      var effect = CoreBase.Game.Dictionary.Effects[passiveSkill.EffectId];

      var col = CreateGroupControl();
      AddHead(col, effect);

      DynamicControl spacing = null;
      var row = col.AddChild<HorizontalLayout>(AddHorizontalLayout());

      foreach (var upgradePair in _counselor.QualityUpgrades)
      {
        // Each spacer is created one iteration ahead and added only before the next item, so three
        // qualities give item, spacer, item, spacer, item, with none trailing.
        if (spacing != null) row.AddChild(spacing);
        spacing = CreateQualityItemsSpacing();

        var quality = upgradePair.Key;
        var upgradeInfo = upgradePair.Value;
        var upgradePassiveSkill = upgradeInfo.PassiveSkills[passiveSkillPair.Key];

        var bonusView = IoCSetup.Resolve<CounselorPassiveBonusItem>(quality, upgradePassiveSkill);
        row.AddChild(bonusView);
        // Only the item whose quality equals the counselor's current quality is selected.
        if (_counselorData != null && _counselorData.Quality == quality)
          bonusView.IsSelected = true;
      }
    }

    AddBottomControl();
  }

  protected virtual void AddBottomControl() 
  { 
  }

  protected readonly Dictionary<int, DictionaryInfo.CounselorPassiveSkill> _passiveSkills;
}
