/*
 * Hero level-up rewards built from JSON. Create reads the "type" field and returns the matching
 * subclass. Each subclass names the field its base constructor reads as the float Value.
 */
using SimpleJson;

namespace DictionaryInfo
{
  public abstract class HeroLevelupRewardBase
  {
    protected HeroLevelupRewardBase(JSONNode data, string valueName)
    {
      Type = (HeroLevelupRewardType)data["type"].AsInt;

      // A null or empty field name leaves Value at 0 unless a subclass sets it.
      if (!string.IsNullOrEmpty(valueName))
        Value = data[valueName].AsFloat;
    }

    public HeroLevelupRewardType Type { get; private set; }

    public float Value { get; protected set; }

    public static HeroLevelupRewardBase Create(JSONNode data)
    {
      var type = (HeroLevelupRewardType)data["type"].AsInt;

      switch (type)
      {
        case HeroLevelupRewardType.SkillPoint:
          return new HeroLevelupSkillReward(data);
      }

      // Any type other than SkillPoint yields null, so callers must check the result.
      return null;
    }

    public abstract string GetLocalizedDescription();

    public abstract string GetIconPath();
  }

  public class HeroLevelupSkillReward : HeroLevelupRewardBase
  {
    public HeroLevelupSkillReward(JSONNode data) : base(data, "count") { }

    public override string GetLocalizedDescription()
    {
      return "Очки героя";
    }

    public override string GetIconPath()
    {
      return string.Empty;
    }
  }
}
