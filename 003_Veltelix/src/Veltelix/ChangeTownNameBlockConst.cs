/*
 * Hex colour strings, without a leading hash, for the town rename description and its items.
 */
namespace Veltelix {
public class ChangeTownNameBlockConst
{
    public const string RenameTownDescriptionColor = "dca563";
    public const string RenameTownDescriptionItemColor = "ffe49c";
}
}
