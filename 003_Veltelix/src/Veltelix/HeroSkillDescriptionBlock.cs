
/*
 * Hero skill description block whose extra info line puts currentLevel and maxLevel into the
 * localized level template as arguments 0 and 1.
 */
namespace Veltelix
{
    public class HeroSkillDescriptionBlock : global::HeroSkillDescriptionBlock
    {
        public HeroSkillDescriptionBlock(string prefab = null) : base(prefab) {}

        protected override string GetAdditionalInfoString(int currentLevel, int maxLevel)
        {
            return string.Format(Language.PalaceWarrior_AnySkill_Screen.Level3Of10, currentLevel, maxLevel);
        }
    }
}
