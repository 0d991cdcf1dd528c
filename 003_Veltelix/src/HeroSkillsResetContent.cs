/*
 * Adapts the shared skill-reset content to hero skills: it supplies the reset item type and sends
 * the reset command for the user's current city, passing byMoney through unchanged.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class HeroSkillsResetContent : HumanSkillsResetContent
{
    public HeroSkillsResetContent() : base("Hero/Tree/HeroResetSkillsContent")
    {
    }

    protected override ItemType GetItemType()
    {
        return ItemType.ResetHeroSkillsItem;
    }

    protected override void SendResetSkillsServerCommand(bool byMoney)
    {
        CoreBase.Server.Hero.ResetSkills(CoreBase.Game.User.CurrentCityId, byMoney);
    }
}
