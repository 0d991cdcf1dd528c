namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Which human an effect belongs to (read from "heroType"). None holds the combined hero-and-counselor
    /// entries.
    /// </summary>
    public enum HeroType
    {
        None = 0,
        Hero = 1,
        Counselor = 2,
        Am = Hero,
        Council = Counselor
    }
}
