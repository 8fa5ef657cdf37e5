/*
 * Builds a small game on disk and drives its unpack code from Lua, the way the player does.
 * NewGame writes the Resources text files that name groups and archives, a zipped manifest in
 * which login depends on common, and three LZ4-zipped bundles under Data/config/AB. It then sets
 * up paths, version config, manifests, the GameStart coroutine host and Lua, in that order. Each
 * test runs a Lua chunk that records into a global log, steps the engine with EngineLoop.RunUntil
 * until a callback fires, and then checks the files unpacked into Persistent/ABAsset and the
 * version entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using GameFrameWork;
using SLua;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The named unpack groups (DecompressionStrategy) and the .bigzip archives (MulDecompressUtil), called from Lua
	/// through their binders on a game made in the test, as the player's platform reads it (streaming: Data/config).
	/// </summary>
	public class GroupAndBigzipUnpackTests
	{
		/// <summary>
		/// Both are set by NewGame: _config is the shipped folder read as streaming, and _pers is
		/// where unpacked bundles land.
		/// </summary>
		private string _config, _pers;

		// Shipped and zipped: Login (needs Common), Common, Bag; Map comes in the archive Map_0.bigzip (stage 0).
		// The group "Login" names UI/Login. Then Lua is started and GameStart's coroutine host is set.
		private void NewGame()
		{
			string root = Engine.NewWorld();
			string res = Path.Combine(root, "Data", "Resources");
			_config = Path.Combine(root, "Data", "config");
			_pers = Path.Combine(root, "Persistent");
			Write(Path.Combine(res, "VersionTime.txt"), "1.0.0");
			Write(Path.Combine(res, "DeCompress.txt"), "LuaScript;");
			Write(Path.Combine(res, "DeCompressConfig", "Login.txt"), "UI/Login;\n");
			Write(Path.Combine(res, "CompressConfig", "CompressConfig.txt"), "UI/Map,0,0;");
			Write(Path.Combine(res, "Version.txt"), "{\"abList\":[" + AB("UI/Login", "login") + "," + AB("Common", "common") + ","
				+ AB("UI/Bag", "bag") + "," + AB("UI/Map", "map") + "],\"notABList\":[]}");
			Directory.CreateDirectory(Path.Combine(_config, "ABAsset"));
			// Because login lists common as a dependency, the Login group unpacks two bundles, not
			// one.
			using (ZipArchive zip = ZipFile.Open(Path.Combine(_config, "ABAsset/ABAsset"), ZipArchiveMode.Create))
			{
				using (StreamWriter w = new StreamWriter(zip.CreateEntry("assetbundlemanifest").Open()))
				{
					w.Write("{\"bundles\":{\"login_hlogin.assetbundles\":{\"hash\":\"hlogin\",\"dependencies\":[\"common_hcommon.assetbundles\"]},"
						+ "\"common_hcommon.assetbundles\":{\"hash\":\"hcommon\"},\"bag_hbag.assetbundles\":{\"hash\":\"hbag\"},\"map_hmap.assetbundles\":{\"hash\":\"hmap\"}}}");
				}
			}
			foreach (string name in new[] { "login", "common", "bag" })
			{
				// Each bundle's content is its name in capitals, so a test can tell the unpacked
				// files apart, for example LOGIN.
				Write(Path.Combine(_config, "AB", name + ".bundle"), name.ToUpperInvariant());
				LZCompresser.CompressFile(Path.Combine(_config, "AB", name + ".bundle"), Path.Combine(_config, "AB", name + ".zip"));
			}

			// These steps run after all files are written, since they read the version, manifest
			// and bundle files from disk.
			StreamingFileUtil.InitStreamPath();
			PersistentFileUtil.InitPersistentPath();
			GameVersion.instance.InitGameVersionConfig(false);
			AssetManager.LoadAllManifest(m => { });
			AssetManager.gameStartMono = new GameObject("GameStart").AddComponent<ExtendAssetMono>();
			LuaManager.InitLua(null);
		}

		private static string AB(string path, string guid)
		{
			// For example, AB("UI/Bag", "bag") gives pathName Assets/ResourcesData/UI/Bag,
			// guidName bag.assetbundles and abHash hbag.
			return "{\"pathName\":\"Assets/ResourcesData/" + path + "\",\"guidName\":\"" + guid + ".assetbundles\",\"abHash\":\"h" + guid + "\",\"md5\":\"\",\"size\":1}";
		}

		private static void Write(string path, string text)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
		}

		// Runs Lua that records into the global table log; returns a function that gives the log joined by spaces.
		private static LuaFunction Lua(string chunk)
		{
			// log is reset on each run, and the returned function reads the log at the time it is
			// called.
			return (LuaFunction)LuaManager.luaSvr.luaState.doString("log = {}\n" + chunk + "\nreturn function() return table.concat(log, ' ') end");
		}

		[Fact]
		public void GroupFromLuaUnpacksItsBundlesAndTheirDependencyWithProgressAndAnUnknownGroupCompletesAtOnce()
		{
			NewGame();
			LuaFunction log = Lua(@"
local D = GameFrameWork.DecompressionStrategy.instance
D:Decompress('NoSuchGroup', function() log[#log + 1] = 'none' end, nil, nil)
D:Decompress('Login', function() log[#log + 1] = 'done' end,
	function(p) log[#log + 1] = p.curCompleteAsynNum .. '/' .. p.allAsynNum end, function(e) log[#log + 1] = 'error' end)");
			// The unknown group's callback has already run before any engine frame.
			Assert.Equal("none", log.call());
			Assert.True(EngineLoop.RunUntil(() => ((string)log.call()).EndsWith("done")));
			// Progress counts the two bundles, login and common, before done is logged.
			Assert.Equal("none 1/2 2/2 done", log.call());
			Assert.Equal("LOGIN", File.ReadAllText(Path.Combine(_pers, "ABAsset/login.assetbundles")));
			Assert.Equal("COMMON", File.ReadAllText(Path.Combine(_pers, "ABAsset/common.assetbundles")));
			// Bag is not in the Login group, so it stays packed.
			Assert.False(File.Exists(Path.Combine(_pers, "ABAsset/bag.assetbundles")));
			Assert.NotNull(GameVersion.instance.GetCurResVO("Assets/ResourcesData/Common"));
		}

		[Fact]
		public void StarDoFromLuaUnpacksABigzipRegistersItsBundleAndCallsBack()
		{
			NewGame();
			WriteMapArchive();

			LuaFunction log = Lua(@"
local M = GameFrameWork.MulDecompressUtil
M.StarDo(function() log[#log + 1] = 'back ' .. tostring(M.GetResLoadComplete('UI/Map')) M.SecondDo() end)
log[#log + 1] = tostring(M.GetResLoadComplete('UI/Map'))");
			Assert.True(EngineLoop.RunUntil(() => ((string)log.call()).Contains("back")));
			// StarDo returns before the archive is unpacked, so false is logged first; the
			// callback then sees true.
			Assert.Equal("false back true", log.call());
			Assert.Equal("MAP", File.ReadAllText(Path.Combine(_pers, "ABAsset/map.assetbundles")));
			Assert.NotNull(GameVersion.instance.GetCurResVO("Assets/ResourcesData/UI/Map"));
		}

		// The archive Map_0.bigzip as the packer makes it: int32 L, L bytes of CompressData[], the bundle bytes; then LZ4.
		private string WriteMapArchive()
		{
			ResVO map = GameVersion.instance.GetNeedCompressResVOByName("UI/Map")[0];
			byte[] head = LZCompresser.ObjectToBytes(new[] { new CompressData { path = "map", byteLen = 3, resVO = map } });
			MemoryStream raw = new MemoryStream();
			// The length prefix is written in the machine's byte order with BitConverter; the
			// CompressData entry gives byteLen 3, matching the three bytes of MAP.
			raw.Write(BitConverter.GetBytes(head.Length));
			raw.Write(head);
			raw.Write(Encoding.UTF8.GetBytes("MAP"));
			string dir = Path.Combine(_config, "MulABAsset");
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(dir + "/Map_0.raw", raw.ToArray());
			LZCompresser.CompressFile(dir + "/Map_0.raw", dir + "/Map_0.bigzip");
			return dir;
		}

		[Fact]
		public void StarDoSkipsABrokenOrMissingArchiveUnpacksTheNextAndCallsBack()
		{
			NewGame();
			// This replaces NewGame's CompressConfig with three entries; the parent of _config is
			// Data, so the path is Data/Resources.
			Write(Path.Combine(Path.GetDirectoryName(_config), "Resources", "CompressConfig", "CompressConfig.txt"), "UI/Bag,0,0;UI/Login,0,0;UI/Map,0,0;");
			// Bag_0.bigzip is not LZ4 data; Login_0.bigzip is not shipped.
			File.WriteAllText(WriteMapArchive() + "/Bag_0.bigzip", "not an archive");
			bool back = false;
			MulDecompressUtil.StarDo(() => back = true);
			Assert.True(EngineLoop.RunUntil(() => back));
			Assert.Equal("MAP", File.ReadAllText(Path.Combine(_pers, "ABAsset/map.assetbundles")));
			Assert.True(MulDecompressUtil.GetResLoadComplete("UI/Map"));
			// Neither Bag nor Login unpacked, but the broken and missing archives must not stop
			// Map or the callback.
			Assert.False(MulDecompressUtil.GetResLoadComplete("UI/Bag"));
			Assert.False(MulDecompressUtil.GetResLoadComplete("UI/Login"));
		}

		[Fact]
		public void QuittingWithAUtilAliveLogsNoError()
		{
			Engine.NewWorld();
			MulDecompressUtil.CreatUtil("Alive");
			List<string> errors = new List<string>();
			// Any message other than Log or Warning counts as an error.
			Application.LogCallback onLog = (msg, stack, type) => { if (type != LogType.Log && type != LogType.Warning) errors.Add(msg); };
			Application.logMessageReceived += onLog;
			try
			{
				Application.Quit();
				// One frame lets the quit reach the live util before the log hook is removed.
				EngineLoop.Frame();
			}
			finally
			{
				Application.logMessageReceived -= onLog;
			}
			Assert.Empty(errors);
		}
	}
}
