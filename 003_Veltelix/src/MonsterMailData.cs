/*
 * Reads a monster fight mail: monster health, spell power values, hit counts, damage, presents,
 * attacker party, monster info and battle place. The constructor chooses a human provider, hero or
 * counselor, from the mail type passed in, so the fighter can be shown through one interface.
 */
using Data;
using Braredex.Vikings.Server.API;
using SimpleJson;

public class MonsterMailData : BaseData
{
    public MonsterMailData(JSONNode data, MailType mailType)
        : base(data)
    {
        // The constructor reads Attacker right away, so the "atc" party is decoded during
        // construction for these two types.
        switch (mailType)
        {
            case MailType.MonsterFailHero:
                // Wraps the attacking party's hero.
                Human = new HeroDataProvider(Attacker.Hero);
                break;
            case MailType.MonsterFailAdvisor:
                // Wraps the attacking party's counselor.
                Human = new CounselorDataProvider(Attacker.Counselor);
                break;
        }
    }

    public double MonsterHealth
    {
        get { return GetCachedDouble("mh"); }
    }

    public float HeroSpellPower
    {
        get { return GetCachedFloat("sp"); }
    }

    public float HitsSpellPower
    {
        get { return GetCachedFloat("hsp"); }
    }

    public float MaxHeroSpellPower
    {
        get { return GetCachedFloat("msp"); }
    }

    public bool PowerAttack
    {
        get { return GetCachedBool("p"); }
    }

    public int TotalHits
    {
        get { return GetCachedInt("th"); }
    }

    public int CriticalHits
    {
        get { return GetCachedInt("ch"); }
    }

    public double Damage
    {
        get { return GetCachedDouble("d"); }
    }

    public ArrayData<PresentData> Presents
    {
        get { return GetCached<ArrayData<PresentData>>("prs"); }
    }

    public BattlePartyData Attacker
    {
        get { return GetCached<BattlePartyData>("atc"); }
    }

    public CompetitionMonsterData DictionaryInfo { get { return GetCached<CompetitionMonsterData>("mns"); } }

    public UserData BattlePlace
    {
        get { return GetCached<UserData>("usr"); }
    }

    /// <summary>
    /// Set only in the constructor; stays null for mail types other than the two handled there.
    /// </summary>
    public HumanDataProvider Human { get; private set; }
}
