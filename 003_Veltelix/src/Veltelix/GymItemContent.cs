namespace Veltelix
{
    /// <summary>
    /// The game's page of one unit improvement.
    /// </summary>
    public class GymItemContent : global::GymItemContent
    {
        public GymItemContent(int improverId)
            : base(improverId)
        {
        }
    }
}
