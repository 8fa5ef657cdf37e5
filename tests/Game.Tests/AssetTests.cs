/*
 * Builds a small shipped game on disk for each test and checks, by its files and loaded objects,
 * how bundles are loaded, shared and freed, and how shipped packages, zipped bundles and custom
 * files are unpacked into the persistent folder. Every test but the last calls NewGame first,
 * which writes the Resources version files and the StreamingAssets bundles, then resets the asset
 * manager and the decompress tables and reads the version config. Run drives engine frames with
 * AssetManager.Update until a test's condition holds. Dispose puts back the platform and empties
 * the decompress tables, so one test's state does not reach the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using GameFrameWork;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Asset bundles, the shipped packages and the start-up unpacking, through AssetManager, DecompressPackage,
	/// GameStartDecompression, DecompressionAll, CustomDataControler and LevelManager on a game made in the test.
	/// </summary>
	public class AssetTests : IDisposable
	{
		/// <summary>
		/// A format string for an object's JSON: {0} is its name, doubled braces are literal
		/// braces, and its one ExtendAssetMono references the icon text inside Common, which is why
		/// loading Login or Bag needs Common loaded.
		/// </summary>
		private const string PREFAB = "{{\"name\":\"{0}\",\"components\":[{{\"type\":\"ExtendAssetMono\",\"fields\":{{\"assetList\":[{{\"$asset\":\"assets/resourcesdata/common/icon.txt\"}}]}}}}]}}";

		/// <summary>
		/// Read when the test instance is made, so Dispose can restore the platform that NewGame
		/// sets to WindowsPlayer.
		/// </summary>
		private readonly RuntimePlatform _platform = EngineLoop.platform;
		/// <summary>
		/// Set by NewGame: the Data folder, its StreamingAssets, and the persistent folder, all
		/// under the root from Engine.NewWorld.
		/// </summary>
		private string _data, _stream, _pers;

		public void Dispose()
		{
			EngineLoop.platform = _platform;
			DecompressPackageFileManager.instance.data.Clear();
			DecompressPackageFileManager.instance.bigFileData.Clear();
		}

		/// <summary>
		/// A shipped game: its version files in Resources, its bundles in StreamingAssets (Login, GameData and the
		/// scene as they are; Bag, Common and Effect zipped), three custom files, then the engine and the game's
		/// version bookkeeping started as GameStart.Awake does. Login needs Common; Bag needs Common, then Effect.
		/// </summary>
		private void NewGame()
		{
			string root = Engine.NewWorld();
			EngineLoop.platform = RuntimePlatform.WindowsPlayer;
			_data = Path.Combine(root, "Data");
			_stream = Path.Combine(_data, "StreamingAssets");
			_pers = Path.Combine(root, "Persistent");
			string res = Path.Combine(_data, "Resources");
			Write(Path.Combine(res, "VersionTime.txt"), "1.0.2");
			Write(Path.Combine(res, "DeCompress.txt"), "UI/Login;GameData;Scenes;CustomDatas/a.txt;CustomDatas/c.txt;");
			Write(Path.Combine(res, "Down.txt"), "UI;\n");
			// Six bundles with hashes h1 to h6, built by AB, plus three custom files of size 3
			// that are not bundles.
			Write(Path.Combine(res, "Version.txt"), "{\"abList\":[" + AB("UI/Login.prefab", "login", 1) + "," + AB("UI/Bag.prefab", "bag", 2) + ","
				+ AB("Common", "common", 3) + "," + AB("GameData/basedb_A", "basedata", 4) + "," + AB("Effect", "effect", 5) + ","
				+ AB("Scenes/TassetsTown.unity", "town", 6) + "],\"notABList\":[{\"pathName\":\"CustomDatas/a.txt\",\"md5\":\"\",\"size\":3},"
				+ "{\"pathName\":\"CustomDatas/b.txt\",\"md5\":\"\",\"size\":3},{\"pathName\":\"CustomDatas/c.txt\",\"md5\":\"\",\"size\":3}]}");
			// The manifest keys each bundle as its guid, "_" and its hash, e.g. login_h1; Login
			// depends on Common, Bag on Common and Effect.
			Ship("ABAsset/ABAsset", false, "assetbundlemanifest", "{\"bundles\":{\"login_h1.assetbundles\":{\"hash\":\"h1\",\"dependencies\":[\"common_h3.assetbundles\"]},"
				+ "\"bag_h2.assetbundles\":{\"hash\":\"h2\",\"dependencies\":[\"common_h3.assetbundles\",\"effect_h5.assetbundles\"]},"
				+ "\"common_h3.assetbundles\":{\"hash\":\"h3\"},\"basedata_h4.assetbundles\":{\"hash\":\"h4\"},\"effect_h5.assetbundles\":{\"hash\":\"h5\"},"
				+ "\"town_h6.assetbundles\":{\"hash\":\"h6\"}}}");
			Ship("ABAsset/login.assetbundles", false, "assets/resourcesdata/ui/login.prefab", string.Format(PREFAB, "Login"));
			// Zipped bundles sit under AB as .zip, plain ones under ABAsset as .assetbundles; the
			// tests find unpacked ones at ABAsset/<guid>.assetbundles in the persistent folder.
			Ship("AB/bag.zip", true, "assets/resourcesdata/ui/bag.prefab", string.Format(PREFAB, "Bag"));
			Ship("AB/common.zip", true, "assets/resourcesdata/common/icon.txt", "ICON");
			Ship("ABAsset/basedata.assetbundles", false, "assets/resourcesdata/gamedata/basedb_a/x.json", "{\"k\":1}");
			Ship("AB/effect.zip", true, "assets/resourcesdata/effect/fx.txt", "FX");
			Ship("ABAsset/town.assetbundles", false, "assets/resourcesdata/scenes/tassetstown.unity", "{}");
			Write(Path.Combine(_stream, "CustomDatas/a.txt"), "AAA");
			Write(Path.Combine(_stream, "CustomDatas/c.txt"), "CCC");
			// b.txt is written outside StreamingAssets, so only its LZ4 copy at
			// AB/CustomDatas/b.zip ships; the custom-file test expects it unpacked as "BBB".
			Write(Path.Combine(root, "b.txt"), "BBB");
			Directory.CreateDirectory(Path.Combine(_stream, "AB/CustomDatas"));
			LZCompresser.CompressFile(Path.Combine(root, "b.txt"), Path.Combine(_stream, "AB/CustomDatas/b.zip"));

			// These come after every file is written, and the package test repeats the last three
			// steps after writing PackageFileInfo, so the version config is read from the finished
			// layout.
			StreamingFileUtil.InitStreamPath();
			PersistentFileUtil.InitPersistentPath();
			AssetManager.DestroyAll();
			DecompressPackageFileManager.instance.data.Clear();
			DecompressPackageFileManager.instance.bigFileData.Clear();
			GameVersion.instance.InitGameVersionConfig(false);
		}

		private static string AB(string path, string guid, int hash)
		{
			// For example AB("Common", "common", 3) gives pathName "Assets/ResourcesData/Common",
			// guidName "common.assetbundles" and abHash "h3".
			return "{\"pathName\":\"Assets/ResourcesData/" + path + "\",\"guidName\":\"" + guid + ".assetbundles\",\"abHash\":\"h" + hash + "\",\"md5\":\"\",\"size\":1}";
		}

		private static void Write(string path, string text)
		{
			// Creates the parent folders so nested paths such as CustomDatas/a.txt can be written.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
		}

		// A bundle in the stand-in's form (a zip of lower-case asset paths), zipped as the packer does (LZ4) if asked.
		private void Ship(string relPath, bool zipped, string assetName, string content)
		{
			string path = Path.Combine(_stream, relPath);
			// A zipped bundle is first built at the target plus ".bundle", e.g. AB/bag.zip.bundle,
			// then LZ4-compressed to AB/bag.zip and the temporary zip deleted.
			string zipPath = zipped ? path + ".bundle" : path;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (ZipArchive zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
			{
				// One entry, named by the lower-case asset path, holds the content.
				using (StreamWriter writer = new StreamWriter(zip.CreateEntry(assetName).Open()))
				{
					writer.Write(content);
				}
			}
			if (zipped)
			{
				LZCompresser.CompressFile(zipPath, path);
				File.Delete(zipPath);
			}
		}

		// Frames as GameStart.Update runs them, with AssetManager.Update in each.
		private static bool Run(Func<bool> done)
		{
			// AssetManager.Update runs before done is checked in each frame, so a callback fired
			// by that update is seen in the same frame; the tests assert the result is true.
			return EngineLoop.RunUntil(() =>
			{
				AssetManager.Update();
				return done();
			}, 10);
		}

		private static string Bundle(string path)
		{
			// Maps a path under ResourcesData to its bundle's realPath from the version data, the
			// key HasAB and GetAB take.
			return GameVersion.instance.GetResVOByResourcePath("Assets/ResourcesData/" + path).realPath;
		}

		private static string Icon(GameObject prefab)
		{
			// Reads the prefab's first referenced asset as text; "ICON" shows the reference into
			// Common resolved.
			return ((TextAsset)prefab.GetComponent<ExtendAssetMono>().assetList[0]).text;
		}

		[Fact]
		public void BundlesLoadAsyncAndSyncWithTheirDependencyAndAreFreedWhenTheirLastUserLetsGo()
		{
			NewGame();
			AssetManager.LoadAllManifest(m => { });
			GameObject login = null;
			object parm = null;
			AssetManager.LoadAsset("UI/Login.prefab", (o, p) =>
			{
				login = o as GameObject;
				parm = p;
			}, "P");
			// The async load has not answered yet; its callback fires only in later frames.
			Assert.Null(login);
			Assert.True(Run(() => login != null));
			Assert.Equal("P", parm);
			// The prefab's reference into Common resolves only if the zipped dependency was unpacked and loaded first.
			Assert.Equal("ICON", Icon(login));
			Assert.True(File.Exists(Path.Combine(_pers, "ABAsset/common.assetbundles")));
			TextAsset text = null;
			AssetManager.LoadAsset("GameData/basedb_A/x.json", (o, p) => text = o as TextAsset, null);
			Assert.True(Run(() => text != null));
			Assert.Equal("{\"k\":1}", text.text);
			Assert.Equal("{\"k\":1}", AssetManager.LoadTextFileStringSync("GameData/basedb_A/x.json"));
			GameObject bag = AssetManager.LoadAssetSync("UI/Bag.prefab") as GameObject;
			Assert.Equal("Bag", bag.name);
			Assert.Equal("ICON", Icon(bag));
			// A second sync load of a loaded asset returns the same object.
			Assert.Same(login, AssetManager.LoadAssetSync("UI/Login.prefab"));

			// Freeing Login drops its bundle but keeps Common, which Bag still uses; freeing Bag
			// then drops Common and Effect too.
			AssetManager.DestroyAsset("UI/Login.prefab");
			Assert.False(AssetManager.HasAB(Bundle("UI/Login.prefab")));
			Assert.True(AssetManager.HasAB(Bundle("Common")));
			AssetManager.DestroyAsset("UI/Bag.prefab");
			Assert.False(AssetManager.HasAB(Bundle("UI/Bag.prefab")));
			Assert.False(AssetManager.HasAB(Bundle("Common")));
			Assert.False(AssetManager.HasAB(Bundle("Effect")));
		}

		[Fact]
		public void FreeingADependencyDirectlyFreesItsUsersAndTheirOtherDependencies()
		{
			NewGame();
			AssetManager.LoadAllManifest(m => { });
			Assert.NotNull(AssetManager.LoadAssetSync("UI/Bag.prefab"));
			Assert.True(AssetManager.HasAB(Bundle("Effect")));
			// Frees Common through the path of an asset inside it.
			AssetManager.DestroyAsset("Common/icon.txt");
			Assert.False(AssetManager.HasAB(Bundle("Common")));
			Assert.False(AssetManager.HasAB(Bundle("UI/Bag.prefab")));
			Assert.False(AssetManager.HasAB(Bundle("Effect")));
		}

		[Fact]
		public void ALoadingBundleAnswersItsOtherRequestsWhenOneHasNoCallback()
		{
			NewGame();
			AssetManager.LoadAllManifest(m => { });
			GameObject login = null;
			// The first request has no callback; the second must still be answered.
			AssetManager.LoadAsset("UI/Login.prefab", null, null);
			AssetManager.LoadAsset("UI/Login.prefab", (o, p) => login = o as GameObject, null);
			Assert.True(Run(() => login != null));
		}

		[Fact]
		public void TheAsyncAssetGetterHandsTheCallbackTheCallersParm()
		{
			NewGame();
			AssetManager.LoadAllManifest(m => { });
			Assert.NotNull(AssetManager.LoadAssetSync("UI/Login.prefab"));
			ABAsset bundle = AssetManager.GetAB(Bundle("UI/Login.prefab"));
			object parm = null;
			// A coroutine needs a component to run on, so a new GameObject carries an
			// ExtendAssetMono.
			new GameObject("Loader").AddComponent<ExtendAssetMono>().StartCoroutine(
				bundle.GetAssetByNameAsync("assets/resourcesdata/ui/login.prefab", (o, p) => parm = p, "P"));
			Assert.True(Run(() => parm != null));
			Assert.Equal("P", parm);
		}

		[Fact]
		public void LoadAssetsReportsAllDoneWhenOnePathIsNotInTheVersionFile()
		{
			NewGame();
			AssetManager.LoadAllManifest(m => { });
			List<UnityEngine.Object> each = new List<UnityEngine.Object>();
			int all = 0;
			// "UI/Missing.prefab" is not in Version.txt; it still gets a per-asset callback, with
			// null, and the all-done callback still runs, so each ends with two entries.
			AssetManager.LoadAssets(new[] { "UI/Login.prefab", "UI/Missing.prefab" }, p => all++, (o, p) => each.Add(o), null);
			Assert.True(Run(() => all > 0));
			Assert.Equal(2, each.Count);
			Assert.Contains(null, each);
		}

		[Fact]
		public void ShippedLzmaPackageIsUnpackedIntoThePersistentFolder()
		{
			NewGame();
			// The package as the packer makes it: the bundles back to back, then LZMA, described in PackageFileInfo.
			string pkg = Path.Combine(_data, "pkg"), lzma = Path.Combine(_stream, "ABAsset.pkglzma_0");
			// Twenty bytes: the first 12 are Login's bundle and the next 8 basedata's, matching
			// the startIndex and length entries below.
			File.WriteAllText(pkg, "LOGIN-BUNDLEBASEDATA");
			CompressAgent.CompressLzmaFile(pkg, lzma);
			Write(Path.Combine(_data, "Resources/PackageFileInfo.txt"), "{\"fileInfo\":{"
				+ "\"Assets/ResourcesData/UI/Login.prefab\":{\"startIndex\":0,\"length\":12,\"md5\":\"\",\"parentName\":\"ABAsset.pkg_0\"},"
				+ "\"Assets/ResourcesData/GameData/basedb_A\":{\"startIndex\":12,\"length\":8,\"md5\":\"\",\"parentName\":\"ABAsset.pkg_0\"}},"
				+ "\"packgeInfo\":{\"ABAsset.pkglzma_0\":{\"length\":" + new FileInfo(lzma).Length + ",\"md5\":\"\",\"fileName\":\"ABAsset.pkglzma_0\",\"index\":0},"
				+ "\"ABAsset.pkg_0\":{\"length\":20,\"md5\":\"\",\"fileName\":\"ABAsset.pkg_0\",\"index\":0}}}");
			// The tables are emptied and the config read again so the new PackageFileInfo is taken
			// in; before unpacking Login has no current entry.
			DecompressPackageFileManager.instance.data.Clear();
			DecompressPackageFileManager.instance.bigFileData.Clear();
			GameVersion.instance.InitGameVersionConfig(false);
			Assert.Null(GameVersion.instance.GetCurResVO("Assets/ResourcesData/UI/Login.prefab"));
			// Nothing leaves the machine: the device-info and log uploads go nowhere.
			LogUpLoadManager.instance.infoUrl = string.Empty;
			LogUpLoadManager.instance.logUrl = string.Empty;
			AssetManager.gameStartMono = new GameObject("GameStart").AddComponent<ExtendAssetMono>();
			new GameObject("AndroidBright").AddComponent<AndroidBright>();

			int done = 0;
			new GameObject("DecompressPackage").AddComponent<DecompressPackage>().DoDecompress(() => done++);
			Assert.True(Run(() => done > 0));
			Assert.Equal("LOGIN-BUNDLE", File.ReadAllText(Path.Combine(_pers, "ABAsset/login.assetbundles")));
			Assert.Equal("BASEDATA", File.ReadAllText(Path.Combine(_pers, "ABAsset/basedata.assetbundles")));
			Assert.NotNull(GameVersion.instance.GetCurResVO("Assets/ResourcesData/UI/Login.prefab"));
			// The persistent Version.txt records the unpacked bundle.
			Assert.Contains("login.assetbundles", File.ReadAllText(Path.Combine(_pers, "ABAsset/Version.txt")));
		}

		[Fact]
		public void StartAndFullUnpackCallBackOnceAFileThenOnceAtTheEnd()
		{
			NewGame();
			// An empty persistent folder counts as a new install.
			Assert.True(GameVersion.instance.IsNewApp());
			List<int> progress = new List<int>();
			int done = 0, errors = 0;
			GameStartDecompression.instance.GameStartDecompress(() => done++, p => progress.Add(p.curCompleteAsynNum), e => errors++);
			// No progress is reported in the call itself; unpacking proceeds over frames.
			Assert.Empty(progress);
			Assert.True(Run(() => done > 0));
			// A few more frames let any late progress or done call show up, so the counts checked
			// next are exact.
			EngineLoop.Run(3);
			// Down lists "UI": the zipped Bag, then the version time.
			Assert.Equal(new[] { 1, 2 }, progress);
			Assert.Equal(1, done);
			Assert.True(File.Exists(Path.Combine(_pers, "ABAsset/bag.assetbundles")));
			// Common is not in the start-up unpack; the full unpack below brings it and Effect.
			Assert.False(File.Exists(Path.Combine(_pers, "ABAsset/common.assetbundles")));
			Assert.Equal("1.0.2", File.ReadAllText(Path.Combine(_pers, "ABAsset/VersionTime.txt")));

			progress.Clear();
			done = 0;
			DecompressionAll.instance.Decompress(() => done++, p => progress.Add(p.curCompleteAsynNum), e => errors++);
			Assert.Empty(progress);
			Assert.True(Run(() => done > 0));
			EngineLoop.Run(3);
			Assert.Equal(new[] { 1, 2 }, progress);
			Assert.Equal(1, done);
			Assert.Equal(0, errors);
			Assert.True(File.Exists(Path.Combine(_pers, "ABAsset/common.assetbundles")));
			Assert.True(File.Exists(Path.Combine(_pers, "ABAsset/effect.assetbundles")));
			// What was unpacked is recorded: the next start is not a new install and has nothing left to unpack.
			Assert.True(Run(() => File.ReadAllText(Path.Combine(_pers, "ABAsset/Version.txt")).Contains("effect.assetbundles")));
			GameVersion.instance.InitGameVersionConfig(false);
			Assert.False(GameVersion.instance.IsNewApp());
			Assert.Empty(GameVersion.instance.GetNeedCompressResVOList());
		}

		[Fact]
		public void StartUnpackOnAFullDiskCallsItsErrorBack()
		{
			NewGame();
			// procfs reports no free space, as a full SD card does.
			EngineLoop.SetFolders(_data, _stream, "/proc", _pers + "_cache");
			AsynErrorVO error = null;
			int done = 0;
			GameStartDecompression.instance.GameStartDecompress(() => done++, p => { }, e => error = e);
			EngineLoop.SetFolders(_data, _stream, _pers);
			Assert.NotNull(error);
			Assert.Equal(0, done);
		}

		[Fact]
		public void FullUnpackOfAMissingShippedBundleCallsItsErrorBack()
		{
			NewGame();
			// With Effect's shipped zip gone, the error's msg is that bundle's guid name and done
			// never runs.
			File.Delete(Path.Combine(_stream, "AB/effect.zip"));
			AsynErrorVO error = null;
			int done = 0;
			DecompressionAll.instance.Decompress(() => done++, p => { }, e => error = e);
			Assert.True(Run(() => error != null));
			Assert.Equal("effect.assetbundles", error.msg);
			Assert.Equal(0, done);
		}

		[Fact]
		public void CustomDataControlerCopiesTheMissingCustomFilesOnly()
		{
			NewGame();
			// An existing c.txt must be kept; only a and b are copied, giving progress 1 then 2.
			Write(Path.Combine(_pers, "CustomDatas/c.txt"), "OLD");
			List<int> progress = new List<int>();
			int done = 0;
			CustomDataControler.instance.StartCustomDataCheck(() => done++, p => progress.Add(p.curCompleteAsynNum));
			Assert.True(Run(() => done > 0));
			Assert.Equal(new[] { 1, 2 }, progress);
			Assert.Equal("AAA", File.ReadAllText(Path.Combine(_pers, "CustomDatas/a.txt")));
			Assert.Equal("BBB", File.ReadAllText(Path.Combine(_pers, "CustomDatas/b.txt")));
			Assert.Equal("OLD", File.ReadAllText(Path.Combine(_pers, "CustomDatas/c.txt")));
		}

		/// <summary>
		/// Counts Init calls so the level test can wait for the scene to start.
		/// </summary>
		private class SceneProbe : IScene
		{
			public int inits;

			public void BeforeInit(bool isSameScene)
			{
			}

			public void Init(bool isSameScene)
			{
				inits++;
			}

			public void BeforeDispose(bool isSameScene)
			{
			}

			public void Dispose(bool isSameScene)
			{
			}
		}

		[Fact]
		public void LevelWithNoCommonAssetsReachesItsSceneInit()
		{
			NewGame();
			AssetManager.LoadAllManifest(m => { });
			SceneProbe scene = new SceneProbe();
			LevelManager.instance.AddSVO("TassetsTown.unity", scene);
			// The empty array is the level's list of common assets.
			LevelManager.instance.LoadLevel("TassetsTown.unity", new string[0], true);
			Assert.True(Run(() => scene.inits > 0));
			// The active scene's name is the level name without ".unity".
			Assert.Equal("TassetsTown", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void MulDecompressCallsAResourceCompleteOnceNoPendingPartNamesIt()
		{
			// The static list is swapped for the test and restored in finally, so other tests see
			// the one they had.
			System.Collections.ArrayList saved = MulDecompressUtil.loadList;
			MulDecompressUtil.loadList = new System.Collections.ArrayList { "UI/city_0", "UI/map_1" };
			try
			{
				// "UI/city" is incomplete while "UI/city_0" is pending; once it is removed, the
				// remaining "UI/map_1" does not count against it.
				Assert.False(MulDecompressUtil.GetResLoadComplete("UI/city"));
				MulDecompressUtil.loadList.RemoveAt(0);
				Assert.True(MulDecompressUtil.GetResLoadComplete("UI/city"));
			}
			finally
			{
				MulDecompressUtil.loadList = saved;
			}
		}
	}
}
