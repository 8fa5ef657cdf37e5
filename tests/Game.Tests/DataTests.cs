/*
 * Checks the project's data conversions against each other and against standard readers. The
 * private zlib helpers are reached through reflection and their output is also read back with
 * .NET's ZLibStream. The world map tile config is read from a bundle zipped into the persistent
 * folder. Reply JSON goes through ParseJsonString into Hashtables and ArrayLists, and
 * SamePropertyObjectUtil writes it back as request JSON or fills plain objects field by field. Lua
 * tables are converted both ways through a live Lua state. Every test starts with Engine.NewWorld,
 * so folders and Lua state never carry over between tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using GameFrameWork;
using GameFrameWork.MelneVel;
using SimpleJSON;
using SLua;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The data conversions: zlib of the log upload and the world map, JSON to objects and back, BinaryFormatter copies.</summary>
	public class DataTests
	{
		// A private static method of the project's code (the zlib helpers have no public door)
		private static object CallPrivate(Type type, string name, object arg)
		{
			// The single argument is wrapped in an object array as the method's one parameter; an
			// unknown name makes GetMethod return null, and an exception inside the method reaches
			// the caller wrapped in a TargetInvocationException.
			return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { arg });
		}

		private static void ZipEntries(string file, params (string name, byte[] bytes)[] entries)
		{
			// Entries are written in the order given, and the archive is only complete once this
			// using block disposes it.
			using (ZipArchive z = ZipFile.Open(file, ZipArchiveMode.Create))
			{
				foreach ((string name, byte[] bytes) in entries)
				{
					using (Stream s = z.CreateEntry(name).Open())
					{
						s.Write(bytes, 0, bytes.Length);
					}
				}
			}
		}

		[Fact]
		public void LogUploadDeflatesToStandardZlibAndBothInflatersReadItBack()
		{
			Engine.NewWorld();
			StringBuilder text = new StringBuilder();
			// The fixed seed makes the text, and so the packed size checked below, the same on
			// every run; the random hex keeps the text from compressing so far that the size
			// bounds stop meaning anything.
			System.Random random = new System.Random(3);
			for (int i = 0; i < 600; i++)
			{
				text.Append("[ERROR] 城墙 ").Append(i).Append(' ').Append(random.Next().ToString("x8")).Append(" at GameStart.Update\n");
			}
			byte[] log = Encoding.UTF8.GetBytes(text.ToString());
			// UpLoadLog's compressor: the bytes posted as the "log" file
			byte[] packed = (byte[])CallPrivate(typeof(LogUpLoadManager), "compressBytes", log);
			// Packed output must be over 2000 bytes and under half the input, so the data is
			// really compressed and not just stored.
			Assert.True(packed.Length > 2000 && packed.Length < log.Length / 2);
			MemoryStream standard = new MemoryStream();
			// ZLibStream needs the zlib header and checksum around the deflate data, so reading
			// the bytes back here shows compressBytes writes standard zlib.
			using (ZLibStream z = new ZLibStream(new MemoryStream(packed), CompressionMode.Decompress))
			{
				z.CopyTo(standard);
			}
			Assert.Equal(log, standard.ToArray());
			// Both project inflaters, the log one and the world map one, must give the same
			// original bytes.
			Assert.Equal(log, (byte[])CallPrivate(typeof(LogUpLoadManager), "deCompressBytes", packed));
			Assert.Equal(log, ((MemoryStream)CallPrivate(typeof(WorldMapData), "deCompressStream", new MemoryStream(packed))).ToArray());
		}

		[Fact]
		public void WorldMapTileConfigIsTheLz4FileOfTheBundleAndTheTextureJson()
		{
			string root = Engine.NewWorld();
			EngineLoop.platform = RuntimePlatform.LinuxPlayer;
			StreamingFileUtil.InitStreamPath();
			PersistentFileUtil.InitPersistentPath();
			byte[] tiles = new byte[30000];
			for (int i = 0; i < tiles.Length; i++)
			{
				// Positions whose index mod 97 is under 60 repeat the values 0 to 4, and the rest
				// take the low byte of i*31, so the file has both easy and hard parts; for
				// example, i=60 gives 1860, stored as 68.
				tiles[i] = (byte)(i % 97 < 60 ? i % 5 : i * 31);
			}
			File.WriteAllBytes(Path.Combine(root, "client_slg1"), tiles);
			// The LZ4 bytes are stored as the bundle entry below and must come back from
			// LoadTileConfigData as the original tiles.
			byte[] packed = LZCompresser.GetCompressData(Path.Combine(root, "client_slg1"));
			string dir = PersistentFileUtil.GetPersistentFilePath(PathData.URL_UNCOMPRESS_ASSET);
			// The manifest archive must exist in the persistent unpack folder before
			// LoadAllManifest runs, with one bundle listed.
			ZipEntries(dir + "/" + PathData.MAIN_FEAST_NAME, ("assetbundlemanifest", Encoding.UTF8.GetBytes("{\"bundles\":{\"worldmap_h.assetbundles\":{\"hash\":\"00\",\"dependencies\":[]}}}")));
			ZipEntries(dir + "/worldmap.assetbundles",
				("assets/resourcesdata/scenes/worldmap/config/client_slg1.txt", packed),
				("assets/resourcesdata/scenes/worldmap/config/tiletex.txt", Encoding.UTF8.GetBytes("{\"frames\":{\"t1\":{\"frame\":{\"x\":2,\"y\":4}}},\"size\":[512,256]}")));
			// The version data points the config folder to the bundle file worldmap.assetbundles
			// written just above.
			GameVersion.instance.InitCurVersionVO("{\"abList\":[{\"pathName\":\"Assets/ResourcesData/Scenes/WorldMap/config\",\"guidName\":\"worldmap.assetbundles\",\"abHash\":\"h\"}],\"notABList\":[]}");
			AssetManager.LoadAllManifest(m => Assert.NotNull(m));
			// The tile file is always client_slg1, whatever name Lua passes first.
			ArrayList config = WorldMapData.instance.LoadTileConfigData("Scenes/WorldMap/config/other.txt", "Scenes/WorldMap/config/tiletex.txt");
			Assert.Equal(tiles, (byte[])config[0]);
			Hashtable tex = (Hashtable)config[1];
			// JSON numbers in the texture document come back as double, so the frame's y is 4.0.
			Assert.Equal(4.0, ((Hashtable)((Hashtable)((Hashtable)tex["frames"])["t1"])["frame"])["y"]);
			Assert.Equal(new ArrayList { 512.0, 256.0 }, tex["size"]);
		}

		[Fact]
		public void ReplyJsonBecomesHashtablesAndTheRequestWriterGivesTheSameDocument()
		{
			Engine.NewWorld();
			// The document holds a number above int range, a negative, a fraction, escaped quotes,
			// a backslash and a newline, a nested object, a mixed array and a null.
			string doc = "{\"id\":3000000000,\"lv\":7,\"rate\":0.25,\"ok\":true,\"name\":\"城 \\\"A\\\"\\\\\\n\",\"pos\":{\"x\":-3,\"y\":1.5},\"list\":[1,\"b\",false,{\"k\":2}],\"none\":null}";
			Hashtable reply = (Hashtable)SocketConnection.instance.ParseJsonString(doc, 4, 1);
			// Ints stay int, a long comes as its text, fractions as double
			Assert.Equal("3000000000", reply["id"]);
			Assert.Equal(7, reply["lv"]);
			Assert.Equal(0.25, reply["rate"]);
			Assert.Equal(true, reply["ok"]);
			Assert.Equal("城 \"A\"\\\n", reply["name"]);
			Assert.Equal(-3, ((Hashtable)reply["pos"])["x"]);
			ArrayList list = (ArrayList)reply["list"];
			Assert.Equal(new ArrayList { 1, "b", false }, list.GetRange(0, 3));
			Assert.Equal(2, ((Hashtable)list[3])["k"]);
			// Written back as a request body and read again: the same values, but null is written as ""
			JSONNode back = SamePropertyObjectUtil.CopyObjToJson(reply);
			Hashtable again = (Hashtable)SocketConnection.instance.ParseJsonString(back.ToString(), 4, 1);
			// The written request turns null into an empty string, so it is set back to null
			// before the whole documents are compared.
			Assert.Equal("", again["none"]);
			again["none"] = null;
			Assert.Equal(Canon(reply), Canon(again));
		}

		// Text of a value with its types, keys sorted
		private static string Canon(object value)
		{
			// Keys are sorted so Hashtable order doesn't matter; each leaf carries its type name,
			// so an int 7 and a long 7 differ. For example, a table holding lv = 7 gives
			// {lv=Int32:7,}.
			if (value is Hashtable table)
			{
				ArrayList keys = new ArrayList(table.Keys);
				keys.Sort();
				StringBuilder s = new StringBuilder("{");
				foreach (object key in keys)
				{
					s.Append(key).Append('=').Append(Canon(table[key])).Append(',');
				}
				return s.Append('}').ToString();
			}
			if (value is ArrayList list)
			{
				StringBuilder s = new StringBuilder("[");
				foreach (object item in list)
				{
					s.Append(Canon(item)).Append(',');
				}
				return s.Append(']').ToString();
			}
			return value == null ? "null" : value.GetType().Name + ":" + value;
		}

		[Fact]
		public void ArraysInsideArraysKeepTheirItems()
		{
			Engine.NewWorld();
			// Arrays nested two deep must keep their items, both under an object key and at the
			// top level.
			ArrayList path = (ArrayList)((Hashtable)SocketConnection.instance.ParseJsonString("{\"path\":[[1,2],[3,[4]]]}", 4, 1))["path"];
			Assert.Equal(new ArrayList { 1, 2 }, path[0]);
			Assert.Equal(4, ((ArrayList)((ArrayList)path[1])[1])[0]);
			Assert.Equal(new ArrayList { "x", 5 }, ((ArrayList)SocketConnection.instance.ParseJsonString("[[\"x\",5]]", 4, 1))[0]);
		}

		public class WallVO
		{
			public int hp;
		}

		public class CityVO
		{
			public int lv;
			public long uid;
			public double rate;
			public bool open;
			public float scale;
			public string name;
			public ArrayList tags = new ArrayList();
			public WallVO wall = new WallVO();
		}

		[Fact]
		public void JsonFillsAnObjectByFieldNameAndTheObjectWritesTheSameJson()
		{
			Engine.NewWorld();
			// The key unknown has no matching field, and filling the object must not throw on it.
			string doc = "{\"lv\":3,\"uid\":3000000001,\"rate\":0.5,\"open\":true,\"scale\":1.25,\"name\":\"城\",\"tags\":[\"a\",2],\"wall\":{\"hp\":120},\"unknown\":9}";
			CityVO city = new CityVO();
			SamePropertyObjectUtil.CopyJsonValue(JSON.Parse(doc), city);
			// 3000000001 is above int range and must land whole in the long field; 1.25 is exact
			// in a float.
			Assert.Equal((3, 3000000001L, 0.5, true, 1.25f, "城"), (city.lv, city.uid, city.rate, city.open, city.scale, city.name));
			Assert.Equal(new ArrayList { "a", 2 }, city.tags);
			Assert.Equal(120, city.wall.hp);
			JSONNode back = SamePropertyObjectUtil.CopyObjToJson(city);
			CityVO copy = new CityVO();
			SamePropertyObjectUtil.CopyJsonValue(JSON.Parse(back.ToString()), copy);
			// JSON written from the copy must match the JSON it was filled from, so writing and
			// filling agree.
			Assert.Equal(back.ToString(), SamePropertyObjectUtil.CopyObjToJson(copy).ToString());
			Assert.Equal((3000000001L, 1.25f, 120), (copy.uid, copy.scale, copy.wall.hp));
			// A reply's Hashtable copied onto the object: the long comes as text and is converted
			CityVO fromReply = new CityVO();
			// ParseJsonString gives the uid as the string "3000000002", and CopyHashtableToLO must
			// turn it into the long field.
			SamePropertyObjectUtil.CopyHashtableToLO((Hashtable)SocketConnection.instance.ParseJsonString("{\"uid\":3000000002,\"lv\":4,\"name\":\"b\"}", 4, 1), fromReply);
			Assert.Equal((3000000002L, 4, "b"), (fromReply.uid, fromReply.lv, fromReply.name));
		}

		public struct PosVO
		{
			public int x;
			public int y;
		}

		public class MarchVO
		{
			public List<long> ids = new List<long>();
			public List<PosVO> path = new List<PosVO>();
			public List<int[]> rows = new List<int[]>();
		}

		[Fact]
		public void JsonArrayOfNumbersFillsAListOfLongs()
		{
			Engine.NewWorld();
			MarchVO march = new MarchVO();
			// 3000000001 is above int range, so the list must take longs and not truncate the
			// value.
			SamePropertyObjectUtil.CopyJsonValue(JSON.Parse("{\"ids\":[3000000001,2]}"), march);
			Assert.Equal(new List<long> { 3000000001L, 2L }, march.ids);
		}

		[Fact]
		public void JsonItemsPastAListsEndBecomeNewStructAndArrayElements()
		{
			Engine.NewWorld();
			MarchVO march = new MarchVO();
			// Both lists start empty, so every JSON item lies past the end and must be added as a
			// new struct or int array.
			SamePropertyObjectUtil.CopyJsonValue(JSON.Parse("{\"path\":[{\"x\":1,\"y\":2}],\"rows\":[[5,6]]}"), march);
			Assert.Equal((1, 2), (march.path[0].x, march.path[0].y));
			Assert.Equal(new[] { 5, 6 }, march.rows[0]);
		}

		[Fact]
		public void LuaGetsRepliesAsTablesAndItsTablesGoBackAsRequestJson()
		{
			Engine.NewWorld();
			LuaManager.InitLua(null);
			try
			{
				// 9007199254740993 is 2^53+1, which a double can't hold exactly; as the earlier
				// test shows, the reply gives a long like this as its text, which keeps it exact.
				Hashtable reply = (Hashtable)SocketConnection.instance.ParseJsonString("{\"uid\":9007199254740993,\"lv\":7,\"hp\":0.5,\"name\":\"城\",\"items\":[{\"id\":1},{\"id\":2}],\"none\":null}", 4, 1);
				LuaTable table = LuaSamePropertyObjectUtil.CopyObjToLuaTable(reply);
				LuaFunction echo = (LuaFunction)LuaManager.luaSvr.luaState.doString(@"return function(t)
	local ids = {}
	for i, item in ipairs(t.items) do ids[i] = item.id end
	return { uid = t.uid, n = #t.items, ids = ids, lv = t.lv + 1, hp = t.hp * 3, name = t.name, none = t.none == nil, sub = { f = 2.0 } }
end", "tdata");
				// Lua sees a big id as its text, arrays through # and ipairs
				Hashtable sent = (Hashtable)LuaSamePropertyObjectUtil.CopyLuaTableToObj((LuaTable)echo.call(table));
				Assert.Equal("9007199254740993", sent["uid"]);
				Assert.Equal(2L, sent["n"]);
				// The Lua function returns lv + 1 and hp * 3, so 7 becomes 8 and 0.5 becomes 1.5.
				Assert.Equal(8L, sent["lv"]);
				Assert.Equal(1.5, sent["hp"]);
				Assert.Equal(true, sent["none"]);
				// Whole Lua numbers come back as long, nested tables (arrays too) as Hashtables
				Assert.Equal(2L, ((Hashtable)sent["sub"])["f"]);
				JSONNode json = JSON.Parse(SamePropertyObjectUtil.CopyObjToJson(sent).ToString());
				Assert.Equal("城", json["name"].Value);
				// The ids array came back as a Hashtable, so it is written as an object keyed "1"
				// and "2"; key "2" holds the second item's id, 2.
				Assert.Equal(2, json["ids"]["2"].AsInt);
				Assert.True(json["lv"].isInt && json["uid"].isString);
			}
			finally
			{
				// Destroying Lua in finally means a failed assert doesn't leave this state open
				// for the next test.
				LuaManager.DestoryLua();
			}
		}

		public class ArmyVO
		{
			public int[] counts = { 5, 7 };
			public List<string> names = new List<string> { "a", "b", "c" };
		}

		[Fact]
		public void AnObjectsArrayAndListFieldsReachLuaWithTheirItems()
		{
			Engine.NewWorld();
			LuaManager.InitLua(null);
			try
			{
				LuaTable table = LuaSamePropertyObjectUtil.CopyObjToLuaTable(new ArmyVO());
				LuaFunction read = (LuaFunction)LuaManager.luaSvr.luaState.doString("return function(t) return #t.counts .. ' ' .. tostring(t.counts[2]) .. ' ' .. #t.names .. ' ' .. tostring(t.names[3]) end", "tarmy");
				// Lua indexes from 1, so counts[2] is 7 and names[3] is "c"; # gives 2 and 3
				// items.
				Assert.Equal("2 7 3 c", read.call(table));
			}
			finally
			{
				LuaManager.DestoryLua();
			}
		}

		[Serializable]
		public class SaveVO
		{
			public string name;
			public ArrayList items = new ArrayList();
		}

		[Fact]
		public void CloneObjectCopiesTheWholeGraphThroughBinaryFormatter()
		{
			Engine.NewWorld();
			SaveVO save = new SaveVO { name = "城" };
			// The list is reached both from the table and from save.items, so the copy must keep
			// that sharing.
			Hashtable origin = new Hashtable { { "save", save }, { "list", new ArrayList { 1, 2L, "x" } } };
			save.items.Add(origin["list"]);
			Hashtable copy = (Hashtable)SamePropertyObjectUtil.CloneObject(origin);
			SaveVO saveCopy = (SaveVO)copy["save"];
			Assert.NotSame(save, saveCopy);
			Assert.Equal("城", saveCopy.name);
			Assert.Equal(new ArrayList { 1, 2L, "x" }, copy["list"]);
			// Shared references stay shared inside the copy.
			Assert.Same(copy["list"], saveCopy.items[0]);
			// The copy's list must be a new object, not the one from the original.
			Assert.NotSame(origin["list"], copy["list"]);
		}
	}
}
