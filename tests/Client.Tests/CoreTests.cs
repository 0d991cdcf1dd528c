using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;

[Collection ("PlayerLoop")]
public class CoreTests
{
	[Fact]
	public void EveryCitySkinVariantCountsAsCitySkin ()
	{
		Assert.True (Helper.IsCitySkinBoost (BoostType.CitySkin));
		Assert.True (Helper.IsCitySkinBoost (BoostType.CitySkinConstructSpeed));
		Assert.True (Helper.IsCitySkinBoost (BoostType.CitySkinSpyHealth));
		// 64 sits between the two runs of skin codes and 83 follows them.
		Assert.False (Helper.IsCitySkinBoost (BoostType.AttackIncreaseMonster));
		Assert.False (Helper.IsCitySkinBoost (BoostType.Counterespionage));
	}

	[Fact]
	public void NumbersAreShortenedFromTheThresholdOn ()
	{
		Assert.Equal ("9999", Helper.ConvertIntNumberToString (9999, 10000));
		Assert.Equal ("12K", Helper.ConvertIntNumberToString (12345, 10000));
		Assert.Equal ("12.3K", Helper.ConvertIntNumberToString (12345, 10000, true));
		Assert.Equal ("1.5M", Helper.ConvertIntNumberToString (1500000, 1000000, true));
		Assert.Equal ("999999", Helper.ConvertIntNumberToString (999999, 1000000, true));
		Assert.Equal ("-1,234,567", Helper.FormatNumberWithSeparator (-1234567L));
		Assert.Equal ("1 234.5", Helper.FormatNumberWithSeparator (1234.5, " "));
		Assert.Equal ("12.25%", Helper.FormatNumberWithSeparator (12.25, ",", true));
	}

	[Fact]
	public void TimesShowTheUnitsFromTheLargestOn ()
	{
		// The job tests read the same language table, which is put back after.
		SimpleJson.JSONNode table = Language.listId;
		Language.initialize ("{\"id20151\": \"d\", \"id20152\": \"h\", \"id20153\": \"m\", \"id20154\": \"s\"}");
		try {
			Assert.Equal ("1h 0m 5s", (3605.0).SecondsToString ());
			Assert.Equal ("1h 5s", Helper.SecondsToStringWithoutEmptyValues (3605, " "));
			Assert.Equal ("2d 3h", Helper.SecondsToStringWithout0MinSec (2 * 86400 + 3 * 3600, " "));
			// A part of a second left still shows as one second, and nothing left as zero.
			Assert.Equal ("1s", Helper.SecondsToString (0.2));
			Assert.Equal ("0s", Helper.SecondsToString (-4));
		} finally {
			if (table != null)
				Language.initialize (table.ToString ());
		}
	}

	[Fact]
	public void MapNeighboursAreOneStepApartOnTheSquareGrid ()
	{
		// On an odd row the cell below right is one column further; on an even row it is not.
		Point odd = new Point (10, 3, 7).FromMapCoordinate ();
		Point even = new Point (10, 4, 7).FromMapCoordinate ();
		Assert.Equal (new Point (odd.X + 1, odd.Y, 7), new Point (11, 4, 7).FromMapCoordinate ());
		Assert.Equal (new Point (even.X + 1, even.Y, 7), new Point (10, 5, 7).FromMapCoordinate ());
		Assert.Equal (new Point (even.X, even.Y + 1, 7), new Point (9, 5, 7).FromMapCoordinate ());
		Assert.Equal (new Point (10, 3, 7), odd.ToMapCoordinate ());
		Assert.Equal (new Point (0, 0, 2), new Point (0, 0, 2).FromMapCoordinate ().ToMapCoordinate ());
	}

	[Fact]
	public void ChatPositionBecomesALinkToTheMapPoint ()
	{
		var point = new Point (12, 34, 5);
		string tag = string.Format ("[mp={0}:{1}:{2}]{3}[/mp]", point.X, point.Y, point.Z, Helper.CoordToUIString (point, true));
		Assert.Equal ("see [u][url=12:34:5]K:5 X:12 Y:34[/url][/u]!", Helper.ParseChatPositions ("see " + tag + "!"));
	}

	[Fact]
	public void NestedNamesAreFoundUnderTheSameKeySets ()
	{
		// The shape LanguageHelper writes battle effect names in: a level per key set, below it
		// a fixed key, and the text under a fixed key of the last set.
		var root = new Dictionary<LocationType, object> ();
		var wonder = new[] { LocationType.Wonder, LocationType.City };
		Write (root, null, "any place");
		Write (root, wonder, "wonder");

		Dictionary<MarchType, object> marches;
		string text;
		Assert.True (Helper.TryGetDic<LocationType, Dictionary<MarchType, object>> (root, new[] { LocationType.Wonder, LocationType.City }, out marches));
		Assert.True (Helper.TryGetDic<MarchType, string> (marches, null, out text));
		Assert.Equal ("wonder", text);
		Assert.True (Helper.TryGetDic<LocationType, Dictionary<MarchType, object>> (root, null, out marches));
		Assert.True (Helper.TryGetDic<MarchType, string> (marches, null, out text));
		Assert.Equal ("any place", text);
		Assert.False (Helper.TryGetDic<LocationType, Dictionary<MarchType, object>> (root, new[] { LocationType.Wonder }, out marches));
	}

	static void Write (Dictionary<LocationType, object> root, LocationType[] locationTypes, string text)
	{
		Dictionary<LocationType, object> level = Helper.GetOrCreateDic<LocationType> (root, locationTypes);
		Dictionary<MarchType, object> marches = Helper.GetOrCreateDic<LocationType, MarchType> (level, LocationType.City);
		marches = Helper.GetOrCreateDic<MarchType> (marches, null);
		marches[MarchType.Attack] = text;
	}
}
