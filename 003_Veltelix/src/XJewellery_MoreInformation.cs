/// <summary>
/// Texts of the Jewellery_MoreInformation group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XJewellery_MoreInformation
{
    public XJewellery_MoreInformation()
    {
    }

}
