/*
 * Console command access levels None, User, Support and Admin, numbered 0 to 3.
 */
namespace Braredex.Vikings.Server.API.Security
{
    public enum ConsoleCommandAccessLevel
    {
        None = 0,
        User = 1,
        Support = 2,
        Admin = 3,
    }
}
