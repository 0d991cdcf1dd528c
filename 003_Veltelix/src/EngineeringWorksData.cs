/*
 * Parses engineering works notices. The first type reads the seconds until start from the "sec"
 * field of the nested "swu" object. The gift type copies its timer id, start time (Unix time
 * converted to local), duration, present id, captions, descriptions and presents in the
 * constructor. Each property then returns the value read at construction.
 */
using SimpleJson;

public class EngineeringWorksData : Data.BaseData
{
	public EngineeringWorksData(JSONNode data) : base(data)
	{
		SecondsToStart = GetJsonNode("swu")["sec"].AsInt;
	}

	public int SecondsToStart { get; private set; }
}

public class EngineeringWorksGiftData : Data.BaseData
{
	public EngineeringWorksGiftData(JSONNode data) : base(data)
	{
		TimerId = GetCachedInt("tid");
		TimeToStart = Helper.UnixTimeToLocal(GetCachedUInt("t"));
		Duration = GetCachedInt("d");
		PresentId = GetCachedInt("pid");
		Captions = GetCached<Data.ArrayData<CaptionData2>>("cap");
		Presents = GetCached<Data.ArrayData<Data.PresentData>>("prs");
		Descriptions = GetCached<Data.ArrayData<CaptionData2>>("dsc");
	}

	public int TimerId { get; private set; }
	public System.DateTime TimeToStart { get; private set; }
	public int Duration { get; private set; }
	public int PresentId { get; private set; }

	public Data.ArrayData<CaptionData2> Captions
	{
		get;
		private set;
	}

	public Data.ArrayData<CaptionData2> Descriptions
	{
		get;
		private set;
	}

	public Data.ArrayData<Data.PresentData> Presents
	{
		get;
		private set;
	}
}
