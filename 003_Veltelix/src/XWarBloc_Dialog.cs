/// <summary>
/// Texts of the WarBloc_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XWarBloc_Dialog
{
    public XWarBloc_Dialog()
    {
    }

}
