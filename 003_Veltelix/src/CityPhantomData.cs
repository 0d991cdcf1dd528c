/*
 * Reads a phantom city's competition type, announce time and map position from its JSON, building
 * the Point from x, y and kid on first read and reusing it afterwards.
 */
using SimpleJson;

using Braredex.Vikings.Server.API.Dictionary;

public class CityPhantomData : Data.BaseData
{
    private Point _point;

    public CityPhantomData( JSONNode data ) : base(data) { }

	public CompetitionsType CompetitionType { get { return (CompetitionsType)GetCachedInt("ct"); } }
	public uint CompetitionAnnounceUnixTime { get { return GetCachedUInt("pts"); } }
    public Point Point
    {
        get
        {
            return _point ??
                   (_point = new Point(GetCachedInt("x"), GetCachedInt("y"), GetCachedInt("kid")));
        }
    }
}
