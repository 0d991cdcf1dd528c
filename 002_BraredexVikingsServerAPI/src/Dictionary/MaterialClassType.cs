namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum MaterialClassType
    {
        /// <summary>
        /// Quality levels from 1 to 6; 0 means unset.
        /// </summary>
        Undefined = 0,
        Quality1 = 1,
        Quality2 = 2,
        Quality3 = 3,
        Quality4 = 4,
        Quality5 = 5,
        Quality6 = 6
    }
}
