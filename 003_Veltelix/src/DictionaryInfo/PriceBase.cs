/*
 * Base price read from a node's "type" and long "value"; the public Value setter lets subclasses
 * and callers replace the amount.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public abstract class PriceBase
	{
		protected PriceBase(SimpleJson.JSONNode data)
		{
			Type = (PriceType)data["type"].AsInt;
			Value = data["value"].AsLong;
		}

		public PriceType Type { get; protected set; }

		public long Value { get; set; }
	}
}
