/*
 * Checks that SerializeToJsonString and JSONSerializer.DeserializeFromJsonString round-trip public
 * fields of the types used here: strings, ints, floats, bools, enums, int arrays, lists of nested
 * classes and int-keyed dictionaries. A double field is neither written nor read. Null list items
 * are dropped from the output, and an unknown key in the input is skipped without stopping the
 * fields after it.
 */
using System.Collections.Generic;
using Xunit;

public class JSONSerializerTests
{
	public enum Kind { None, Gold = 3 }

	public class Entry
	{
		public string Sku;
		public int ProposalId;
	}

	public class Saved
	{
		public string Name;
		public int Count;
		public float Rate;
		public bool Done;
		public Kind Kind;
		public int[] Ids;
		public List<Entry> Entries;
		public Dictionary<int, string> ByLevel;
		public double Unsupported;
	}

	[Fact]
	public void RoundTripKeepsSupportedFields ()
	{
		// Quotes inside Name exercise string escaping, and -7 checks that an int keeps its sign.
		var saved = new Saved {
			Name = "a \"quoted\" name", Count = -7, Rate = 1.5f, Done = true, Kind = Kind.Gold, Ids = new[] { 1, 2 },
			Entries = new List<Entry> { new Entry { Sku = "sku1", ProposalId = 4 } },
			ByLevel = new Dictionary<int, string> { { 2, "two" } }, Unsupported = 2.5
		};
		string json = saved.SerializeToJsonString ();
		Saved back = JSONSerializer.DeserializeFromJsonString<Saved> (json);

		Assert.Equal (saved.Name, back.Name);
		Assert.Equal (-7, back.Count);
		Assert.Equal (1.5f, back.Rate);
		Assert.True (back.Done);
		Assert.Equal (Kind.Gold, back.Kind);
		Assert.Equal (new[] { 1, 2 }, back.Ids);
		Assert.Equal ("sku1", back.Entries[0].Sku);
		Assert.Equal (4, back.Entries[0].ProposalId);
		Assert.Equal ("two", back.ByLevel[2]);
		// double is not a supported type: it is neither written nor read
		Assert.DoesNotContain ("Unsupported", json);
		Assert.Equal (0.0, back.Unsupported);
	}

	[Fact]
	public void NullsAreLeftOutAndUnknownKeysIgnored ()
	{
		string json = new List<Entry> { new Entry { Sku = "x" }, null }.SerializeToJsonString ();
		List<Entry> back = JSONSerializer.DeserializeFromJsonString<List<Entry>> (json);
		Assert.Single (back);
		Assert.DoesNotContain ("null", json);

		// The unknown Other key sits between two known keys, so this also checks that ProposalId
		// after it is still read.
		Entry entry = JSONSerializer.DeserializeFromJsonString<Entry> ("{\"Sku\":\"y\",\"Other\":1,\"ProposalId\":12}");
		Assert.Equal ("y", entry.Sku);
		Assert.Equal (12, entry.ProposalId);
	}
}
