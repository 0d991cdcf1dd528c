namespace Braredex.Vikings.Server.API.Dictionary {
    public enum HeroSkillCategory {
        /// <summary>
        /// There is no Undefined member here: Economy is 0, so an unset field reads as Economy.
        /// </summary>
        Economy = 0,
        Boost = 1,
        Military = 2,
        Monstr = 3,
        // Names the client uses that the list lacked; added after the existing values.
        MonstersSkill = 4
    }
}
