/// <summary>
/// Supplies invader and boss text as read-only string properties with no state of their own. Each
/// property indexes Language.listId by a fixed key on every read and casts the value to string. A
/// null entry comes back as null, and a non-string entry makes the cast throw InvalidCastException.
/// </summary>
public class XBossesMonster
{
    public string CannotAttackInvaders
    {
        get { return (string) Language.listId["id13788"]; }
    }

    /// <summary>
    /// The three GoldenInfo texts use the consecutive keys id13774 to id13776 but are separate
    /// properties, not a list, so adding another text means adding another property with its own
    /// key.
    /// </summary>
    public string GoldenInfo_Text1
    {
        get { return (string) Language.listId["id13774"]; }
    }

    public string GoldenInfo_Text2
    {
        get { return (string) Language.listId["id13775"]; }
    }

    public string GoldenInfo_Text3
    {
        get { return (string) Language.listId["id13776"]; }
    }

    public string HeroBackAfterFightWithInvaders
    {
        get { return (string) Language.listId["id13780"]; }
    }

    public string HeroCannotAttackInvaderInAnotherKingdom
    {
        get { return (string) Language.listId["id13789"]; }
    }

    public string HeroFigthWithInvaders
    {
        get { return (string) Language.listId["id13781"]; }
    }

    public string InvadersAttackPlayer
    {
        get { return (string) Language.listId["id13782"]; }
    }

    public string InvadersCaption
    {
        get { return (string) Language.listId["id13787"]; }
    }

    public string InvadersInfo
    {
        get { return (string) Language.listId["id13783"]; }
    }

    public string NeedMoreEnergyForAttack
    {
        get { return (string) Language.listId["id13786"]; }
    }

    public string SerialAttackIncreaseStats
    {
        get { return (string) Language.listId["id13784"]; }
    }

    public string TimeLimitText
    {
        get { return (string) Language.listId["id13794"]; }
    }

    public string ToAttackThisUberInvaderYouNeedUpKnowledge
    {
        get { return (string) Language.listId["id13753"]; }
    }

    /// <summary>
    /// UberInvader_Navigator and UberInvadersLair_Navigator read id13756 and id13757, two distinct
    /// entries despite their similar names.
    /// </summary>
    public string UberInvader_Navigator
    {
        get { return (string) Language.listId["id13756"]; }
    }

    public string UberInvadersLair_Navigator
    {
        get { return (string) Language.listId["id13757"]; }
    }

    public string UberInvadersTimeOnGlobalMap
    {
        get { return (string) Language.listId["id13792"]; }
    }

    public string YouAttackedInvaders
    {
        get { return (string) Language.listId["id13793"]; }
    }

    public string YouCanGetStoneText2
    {
        get { return (string) Language.listId["id13790"]; }
    }

    public string YouMustAddHeroEnergy
    {
        get { return (string) Language.listId["id13785"]; }
    }

    public string YourHeroalreadyMarchCantAttackUberInvader
    {
        get { return (string) Language.listId["id13752"]; }
    }
}
