/*
 * View item for one passive skill at one counselor quality. It formats the skill's value through
 * the effect's value info and takes its color from the quality. Value, Color and IsSelected are
 * exposed as EZData properties for the prefab to bind. IsSelected stays false here;
 * CounselorPassiveBonusesGroup sets it on the item for the counselor's current quality.
 */
using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API.Counselor;

public class CounselorPassiveBonusItem : DynamicControl
{
  public CounselorPassiveBonusItem(CounselorQuality quality, DictionaryInfo.CounselorPassiveSkill skill)
    : base("Counselor/Bonuses/CounselorPassiveBonusItem")
  {
    var effect = CoreBase.Game.Dictionary.Effects[skill.EffectId];
    double value = skill.Value;

    Value = DataHelper.GetValueInfoForEffectBonus(effect, true).ToString(value, true);
    Color = GetCounselorQualityColor(quality);
  }

  /// <summary>
  /// Each public property pair wraps a private Property, so bindings and code read and write one
  /// stored value.
  /// </summary>
  private readonly Property<string> _privateValueProperty = new Property<string>();
  public Property<string> ValueProperty { get { return _privateValueProperty; } }
  public string Value
  {
    get { return ValueProperty.GetValue(); }
    set { ValueProperty.SetValue(value); }
  }

  private readonly Property<string> _privateColorProperty = new Property<string>();
  public Property<string> ColorProperty { get { return _privateColorProperty; } }
  public string Color
  {
    get { return ColorProperty.GetValue(); }
    set { ColorProperty.SetValue(value); }
  }

  private readonly Property<bool> _privateIsSelectedProperty = new Property<bool>();
  public Property<bool> IsSelectedProperty { get { return _privateIsSelectedProperty; } }
  public bool IsSelected
  {
    get { return IsSelectedProperty.GetValue(); }
    set { IsSelectedProperty.SetValue(value); }
  }

  /// <summary>
  /// Virtual so a subclass can map qualities to other colors; by default DataHelper decides.
  /// </summary>
  protected virtual string GetCounselorQualityColor(CounselorQuality quality)
  {
    return DataHelper.GetCounselorQualityColor(quality);
  }
}
