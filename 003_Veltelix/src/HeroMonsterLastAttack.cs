/// <summary>
/// Read-only view of a hero's last monster attack: map position, kingdom, timer and monster ids,
/// the time of the last attack and the attack count. Each value is read through BaseData's cached
/// getters.
/// </summary>
public class HeroMonsterLastAttack : Data.BaseData
{
    public HeroMonsterLastAttack(SimpleJson.JSONNode data) : base(data)
    {
    }

    public int X
    {
        get { return GetCachedInt("x"); }
    }

    public int Y
    {
        get { return GetCachedInt("y"); }
    }

    public int KingdomId
    {
        get { return GetCachedInt("kid"); }
    }

    public int TimerId
    {
        get { return GetCachedInt("tid"); }
    }

    public int MonsterId
    {
        get { return GetCachedInt("mid"); }
    }

    public int LastAttack
    {
        get { return GetCachedInt("lt"); }
    }

    public int AttackQuantity
    {
        get { return GetCachedInt("q"); }
    }
}
