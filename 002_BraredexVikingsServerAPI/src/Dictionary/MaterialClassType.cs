/*
 * Names six material classes, numbered from 1 (Simple) to 6 (Legendary); 0 is undefined.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum MaterialClassType
    {
        Undefined = 0,
        Simple = 1,
        Usual = 2,
        Unusual = 3,
        Magic = 4,
        Epic = 5,
        Legendary = 6
    }
}
