/*
 * Round-trips a map with one event through its binary form, and checks the counter of starts that
 * never reached gameplay. The map's data table is indexed as [x, y, layer]. The event page carries
 * commands whose parameters mix strings, ints, a bool, a null, a string array, a tone and a nested
 * move route, and all of them must come back with their types. A second write of the read map must
 * match the first byte for byte.
 */
using System.IO;
using RPG;
using Xunit;

public class RpgRecordTests
{
	[Fact]
	public void MapWithEventRoundTrips()
	{
		var map = new Map(20, 15) { parallax_name = "Sky", map_id = 7 };
		map.data[1, 0, 0] = 5;
		map.data[0, 1, 2] = -9;
		var route = new MoveRoute { repeat = true, list = new[] { new MoveCommand { code = 14, parameters = new object[] { "1", 2 } } } };
		var page = new Event.Page {
			trigger = 3, move_route = route, graphic = new Event.Page.Graphic { character_name = "Hero", direction = 2 },
			condition = new Event.Page.Condition { self_switch_valid = true, self_switch_ch = 'B' },
			list = new[] {
				new EventCommand { code = 101, parameters = new object[] { "Hi", 4, true, null, new[] { "a", "b" }, new MyTone(1, 2, 3, 4) } },
				new EventCommand { code = 209, indent = 1, parameters = new object[] { -1, route } },
			},
		};
		map.events.Add(3, new Event { id = 3, name = "Door", x = 4, y = 5, pages = new[] { page } });

		var bytes = new MemoryStream();
		map.binary_write(new BinaryWriter(bytes));
		var reader = new BinaryReader(new MemoryStream(bytes.ToArray()));
		// A map is read back through its reading constructor, not through binary_read.
		var back = new Map(reader);

		Assert.Equal(bytes.Length, reader.BaseStream.Position);
		// Only width and height were given, yet the sizes come back with a third dimension of 3
		// layers.
		Assert.Equal(new[] { 20, 15, 3 }, back.sizes);
		Assert.Equal(new short[] { 5, -9 }, new[] { back.data[1, 0, 0], back.data[0, 1, 2] });
		// A cell that was never set reads back as 0.
		Assert.Equal(0, back.data[0, 0, 1]);
		Event.Page p = back.events[3].pages[0];
		// The first five parameters are compared as a slice, because the tone at index 5 is
		// checked by its gray value on its own.
		Assert.Equal(new object[] { "Hi", 4, true, null, new[] { "a", "b" } }, p.list[0].parameters[..5]);
		Assert.Equal(4f, ((MyTone)p.list[0].parameters[5]).gray);
		Assert.Equal(14, ((MoveRoute)p.list[1].parameters[1]).list[0].code);
		Assert.Equal(new object[] { "1", 2 }, p.move_route.list[0].parameters);
		Assert.Equal('B', p.condition.self_switch_ch);
		Assert.Equal("Hero", p.graphic.character_name);
		var again = new MemoryStream();
		back.binary_write(new BinaryWriter(again));
		Assert.Equal(bytes.ToArray(), again.ToArray());
	}

	[Fact]
	public void ShutDownDetectCountsFailedStartsUntilGameplay()
	{
		// A fresh temporary folder keeps the counter's marker files away from any real data
		// folder.
		OPTIONS.SpecialDataFolder = Path.Combine(Path.GetTempPath(), "RpgRecordTests-" + Path.GetRandomFileName());
		for (int start = 1; start <= 3; ++start)
		{
			ShutDownDetect.StartUp();	// the previous start never reached gameplay
			// Each StartUp without a LoadingCompleted in between adds one to failedStarts.
			Assert.Equal(start, ShutDownDetect.failedStarts);
		}
		ShutDownDetect.LoadingCompleted();
		// After the completion, the folder holds exactly one file with this ending.
		Assert.Single(Directory.GetFiles(OPTIONS.SpecialDataFolder), f => f.EndsWith("CrashMarker2Count1"));
		ShutDownDetect.StartUp();
		// Once loading has completed, the next start counts no failures.
		Assert.Equal(0, ShutDownDetect.failedStarts);
		Directory.Delete(OPTIONS.SpecialDataFolder, true);
	}
}
