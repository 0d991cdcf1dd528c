
/// <summary>
/// Supplies the bottom panel's localized labels, re-reading each fixed key from Language.listId on
/// every access. Its Alliance uses id1047, not the bookmarks dialog's id1118.
/// </summary>
public class XBottomPanel
{
    //Language
    public string Map { get { return (string)Language.listId["id1054"]; } }
    public string Menu { get { return (string)Language.listId["id1075"]; } }
    public string Alliance { get { return (string)Language.listId["id1047"]; } }
    public string Mail { get { return (string)Language.listId["id1045"]; } }
    public string ForcesTraining { get { return (string)Language.listId["id1046"]; } }
    public string City { get { return (string)Language.listId["id1073"]; } }
    public string Items { get { return (string)Language.listId["id1044"]; } }
}
