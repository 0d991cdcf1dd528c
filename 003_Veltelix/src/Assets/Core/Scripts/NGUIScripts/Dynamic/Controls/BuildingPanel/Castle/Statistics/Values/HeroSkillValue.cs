/*
 * Keeps one hero skill and passes it, with the Plus sign from the base class, to the statistics
 * helper whenever a group is filled.
 */
namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    /// <summary>
    /// A row source for the bonus of a hero skill.
    /// </summary>
    public class HeroSkillValue : Value
    {
        private readonly Braredex.Vikings.Server.API.Dictionary.HeroSkillsType _heroSkillType;

        public HeroSkillValue(Braredex.Vikings.Server.API.Dictionary.HeroSkillsType heroSkillType, bool plus = true)
            : base(plus)
        {
            _heroSkillType = heroSkillType;
        }

        public override double AddValues(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue)
        {
            // The helper adds the rows and returns the new head value; a skill turned into a Value
            // through the implicit conversion always has Plus set to true.
            return helper.AddHeroSkillValues(_heroSkillType, group, valueInfo, headValue, Plus);
        }
    }
}
