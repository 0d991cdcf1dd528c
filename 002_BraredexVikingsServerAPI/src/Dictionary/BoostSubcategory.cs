namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Tab of the boost shop a boost belongs to (read from "subCategory"). Other, the tab of the rest (the
    /// city skin's entry), is the development tab: the boost panel has no tab of its own for it.
    /// </summary>
    public enum BoostSubcategory
    {
        Military = 1,
        Resource,
        Devlopement,
        Shaman,
        Other = Devlopement
    }
}
