// Tests of the base types: the key-value files, ids, region outlines and the bounded arithmetic.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test but the last calls TestGame.reset() first; the first and third build their file paths
/// under the folder it returns.
/// </summary>
public class BaseTypesTests
{
	[Fact]
	public void savedFileLoadsBackWithItsNestedDictionariesAndLists()
	{
		string path = Path.Combine(TestGame.reset(), "saves", "game.json");
		Dictionary<string, object> data = new Dictionary<string, object>();
		// Accented letters and embedded quotes check that text comes back unchanged through the
		// file.
		data["name"] = "Côte \"d'Or\"";
		// 5000000000 is above uint.MaxValue (4294967295), so only the 64-bit getter in the asserts
		// can read it back whole.
		data["treasury"] = 5000000000L;
		data["rate"] = 0.25;
		data["major"] = true;
		data["region"] = (RegionId)7u;
		// Built from TallenorId.noID, this owner must still be invalid after the round trip.
		data["owner"] = new NationId(TallenorId.noID);
		data["position"] = ParserUtil.vector3ToDict(new Vector3(1.5f, -2f, 0f));
		data["orders"] = new List<object> { new Dictionary<string, object> { { "id", 3L }, { "tags", new List<object> { "a", "b" } } } };

		ParserUtil.save(data, path);
		Dictionary<string, object> back = ParserUtil.load(path);

		Assert.Equal("Côte \"d'Or\"", back.getStringFromDict("name"));
		Assert.Equal(5000000000UL, back.getUInt64FromDict("treasury"));
		Assert.Equal(0.25, back.getDoubleFromDict("rate"));
		Assert.True(back.getBooleanFromDict("major"));
		Assert.Equal((RegionId)7u, back.getRegionIdFromDict("region"));
		Assert.False(back.getNationIdFromDict("owner").valid());
		Assert.Equal(new Vector3(1.5f, -2f, 0f), back.getVector3FromDict("position", Vector3.zero));
		// Nested values come back as List<object> and Dictionary<string, object>; these casts
		// throw if the loader gives other types.
		Dictionary<string, object> order = (Dictionary<string, object>)((List<object>)back["orders"])[0];
		Assert.Equal(3, order.getInt32FromDict("id"));
		Assert.Equal(new[] { "a", "b" }, order.getStringArrayFromDict("tags"));
	}

	[Fact]
	public void gettersGiveTheirDefaultForAMissingOrMistypedValue()
	{
		TestGame.reset();
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{ "text", "12" }, { "number", 12L }, { "negative", -1L }, { "huge", 1e20 }, { "nothing", null },
			{ "mixed", new List<object> { "a", 1L } }, { "flag", "true" },
		};

		// Each getter here gives its default whenever the key is missing, the value is null, or
		// its type or range does not fit the getter.
		Assert.Equal(9, data.getInt32FromDict("missing", 9));
		// The string "12" is not parsed as a number.
		Assert.Equal(9, data.getInt32FromDict("text", 9));
		// -1 does not fit an unsigned value, so the default 9 comes back.
		Assert.Equal(9u, data.getUInt32FromDict("negative", 9));
		// 1e20 is far beyond int range.
		Assert.Equal(9, data.getInt32FromDict("huge", 9));
		Assert.Equal(9f, data.getFloatFromDict("nothing", 9f));
		// A stored number is not turned into text.
		Assert.Equal("d", data.getStringFromDict("number", "d"));
		// A list with a number among its strings gives no array at all rather than a partial one.
		Assert.Null(data.getStringArrayFromDict("mixed"));
		Assert.True(data.getBooleanFromDict("flag", true));
		Assert.False(data.getRegionIdFromDict("negative").valid());
		Assert.Equal((PlayerId)4u, data.getPlayerIdFromDict("missing", (PlayerId)4u));
		Assert.Equal(new Vector3(1f, 2f, 3f), data.getVector3FromDict("text", new Vector3(1f, 2f, 3f)));
		// Called as an extension on a null dictionary, the getter gives 0 instead of throwing.
		Assert.Equal(0, ((Dictionary<string, object>)null).getInt32FromDict("number"));
	}

	[Fact]
	public void saveWithoutForceKeepsAnExistingFile()
	{
		string path = Path.Combine(TestGame.reset(), "profile.json");
		ParserUtil.save(new Dictionary<string, object> { { "v", 1L } }, path);

		// Without the force flag a second save to the same path throws FileExistsException and
		// leaves the first content, 1, in place.
		Assert.Throws<FileExistsException>(() => ParserUtil.save(new Dictionary<string, object> { { "v", 2L } }, path));
		Assert.Equal(1, ParserUtil.load(path).getInt32FromDict("v"));

		// The third argument forces the write, replacing 1 with 3.
		ParserUtil.save(new Dictionary<string, object> { { "v", 3L } }, path, true);
		Assert.Equal(3, ParserUtil.load(path).getInt32FromDict("v"));

		// Text that is not JSON and a file that does not exist both load as null.
		File.WriteAllText(path, "{ not json");
		Assert.Null(ParserUtil.load(path));
		Assert.Null(ParserUtil.load(path + ".missing"));
	}

	[Fact]
	public void idsParseTheirTextAndOnlyANumberIsValid()
	{
		TestGame.reset();
		RegionId region = RegionId.parse("12");
		Assert.True(region.valid());
		Assert.Equal(12u, (uint)region);
		Assert.Equal(region, RegionId.parse(region.ToString()));
		// "-1" is negative and "4294967296" is uint.MaxValue + 1, so neither fits; empty,
		// non-numeric and null text are invalid too.
		foreach (string text in new[] { "", "abc", "-1", "4294967296", null })
			Assert.False(PlayerId.parse(text).valid());
		// The text of a noID id does not parse back to a valid id.
		Assert.False(RegionId.parse(new RegionId(TallenorId.noID).ToString()).valid());

		// Kind and number make an id: a region and a nation of the same number are distinct keys.
		HashSet<TallenorId> keys = new HashSet<TallenorId> { (RegionId)3u, (NationId)3u, (RegionId)3u };
		// Three entries, but the second (RegionId)3u is a duplicate, leaving a region 3 and a
		// nation 3.
		Assert.Equal(2, keys.Count);

		// A new order id never repeats one already made, loaded ones included.
		new OrderId(500u);
		Assert.True(OrderId.lastId().value > 500u);
	}

	[Fact]
	public void aPointIsInARegionOnlyInsideItsOutline()
	{
		TestGame.reset();
		// As a region keeps it: the centre first, then the outline (a V notch cut in its top).
		Region region = new Region((RegionId)1u);
		foreach (Vector3 p in new[] { new Vector3(2f, 0.5f), new Vector3(0f, 0f), new Vector3(4f, 0f), new Vector3(4f, 4f), new Vector3(2f, 1f), new Vector3(0f, 4f) })
			region.addZonePoint(p);

		// Worked case: the notch runs from (4,4) down to (2,1) and up to (0,4); at y = 3 its right
		// edge is at x = 2 + 2 * 2/3 ≈ 3.33, so (3.5, 3) lies in the right arm.
		Assert.True(MeshUtil.containsPoint(new Vector3(3.5f, 3f), region.zone));
		// In the closing triangle, from the last point back to the first of the outline.
		Assert.True(MeshUtil.containsPoint(new Vector3(0.5f, 2f), region.zone));
		// (4, 2) lies on the right edge, so a point on the outline counts as inside.
		Assert.True(MeshUtil.containsPoint(new Vector3(4f, 2f), region.zone));
		// (2, 3) sits inside the notch above its tip (2, 1), so it is outside the region.
		Assert.False(MeshUtil.containsPoint(new Vector3(2f, 3f), region.zone));
		Assert.False(MeshUtil.containsPoint(new Vector3(-0.5f, 2f), region.zone));
		Assert.False(MeshUtil.containsPoint(new Vector3(2f, -0.5f), region.zone));
		// A null zone holds no point.
		Assert.False(MeshUtil.containsPoint(Vector3.zero, null));
	}

	[Fact]
	public void boundedArithmeticAndDataTextsFollowTheirRules()
	{
		// Plain uint addition would wrap to 3; addConstraint stops at uint.MaxValue.
		Assert.Equal(uint.MaxValue, SystemUtil.addConstraint(uint.MaxValue - 1, 5u));
		// Plain subtraction would wrap to 4294967294; subConstraint stops at 0.
		Assert.Equal(0u, SystemUtil.subConstraint(3u, 5u));
		Assert.Equal(2u, SystemUtil.subConstraint(5u, 3u));

		// The input holds backslash-n and backslash-t as two-character escapes, which parse turns
		// into a newline and a tab.
		Assert.Equal("line\n\tnext", TextParserUtil.parse("line\\n\\tnext"));
		// Eight hex digits give a colour with alpha 0x40, and ColorToHex writes all eight back;
		// six digits in, as on the next line, give six digits out.
		Color color = ConvertUtil.HexToColor("#FF800040");
		Assert.Equal("FF800040", ConvertUtil.ColorToHex(color));
		Assert.Equal("336699", ConvertUtil.ColorToHex(ConvertUtil.HexToColor("336699")));
		// Text that cannot be read as hex gives white.
		Assert.Equal(Color.white, ConvertUtil.HexToColor("zz"));
	}
}
