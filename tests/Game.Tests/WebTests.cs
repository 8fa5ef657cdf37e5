using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using GameFrameWork;
using K4os.Compression.LZ4;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The web setting of the whole test process (notes/done_web.md), made once before any test runs, since .NET
	/// reads the proxy at the first request and OpenSSL its trust at the first certificate check. HttpClient,
	/// HttpWebRequest and the engine's WWW send every request through one proxy: a test's stand-in web server while
	/// a Web is open, else a closed port on this machine, so no request of any test leaves it. Loopback addresses
	/// bypass the proxy, so tests that talk to 127.0.0.1 themselves are not disturbed. https trusts only the
	/// stand-in's CA. While a Web is open, the upload addresses are those of src (other tests may blank them).
	/// </summary>
	public sealed class Web : IDisposable
	{
		public const string INFO_URL = "http://bugreport.example/fairy/deviceReport.php";
		public const string LOG_URL = "http://bugreport.example/fairy/report.php";
		const string NOWHERE = "http://127.0.0.1:1";

		static readonly WebProxy proxy = new WebProxy(NOWHERE) { BypassProxyOnLocal = true };
		static X509Certificate2 ca;

		[DllImport("libc")]
		static extern int setenv(string name, string value, int overwrite);

#pragma warning disable CA2255
		[ModuleInitializer]
		internal static void Setting()
		{
			string pem = Path.Combine(Path.GetTempPath(), "webserver-" + Environment.ProcessId, "ca.pem");
			ca = WebServer.CreateCa(pem);
			setenv("SSL_CERT_FILE", pem, 1);
			HttpClient.DefaultProxy = proxy;
		}
#pragma warning restore CA2255

		public readonly WebServer server;
		readonly string root;
		readonly string[] urls = { LogUpLoadManager.instance.infoUrl, LogUpLoadManager.instance.logUrl };

		public Web(string dir)
		{
			root = Path.Combine(dir, "web");
			Directory.CreateDirectory(root);
			server = new WebServer(root, null, ca).Start();
			proxy.Address = new Uri(server.ProxyUrl);
			LogUpLoadManager.instance.infoUrl = INFO_URL;
			LogUpLoadManager.instance.logUrl = LOG_URL;
		}

		// A file the stand-in serves for any host (or for one, when the path starts with the host)
		public void Put(string path, byte[] data)
		{
			string file = Path.Combine(root, path);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, data);
		}

		public void Put(string path, string text)
		{
			Put(path, Encoding.UTF8.GetBytes(text));
		}

		// Each of these requests (without its query, a tick count) reached the stand-in. Others may have too: a
		// background thread of an earlier test (BigDataManager's) sends through whichever stand-in is open.
		public void Saw(params string[] requests)
		{
			Assert.Superset(new HashSet<string>(requests), server.Requests.Select(r => Regex.Replace(r, @"\?.*$", "")).ToHashSet());
		}

		public void Dispose()
		{
			proxy.Address = new Uri(NOWHERE);
			server.Dispose();
			LogUpLoadManager.instance.infoUrl = urls[0];
			LogUpLoadManager.instance.logUrl = urls[1];
		}
	}

	public class WebTests
	{
		const string CONFIG_URL = "https://config.example/server.json";
		const string TELEMETRY_URL = "https://telemetry.example/log/";
		const string LOGO_URL = "http://203.0.113.10/SLGGame/logo.png";
		const string CDN = "https://cdn.example/obb/";
		const string RES = "http://cdn.example/res/";

		// Runs coroutines, as GameStart does in the game (AssetManager.gameStartMono)
		public sealed class Host : MonoBehaviour
		{
		}

		static byte[] Sample(int size, int seed = 3)
		{
			byte[] data = new byte[size];
			new System.Random(seed).NextBytes(data);
			return data;
		}

		static string Md5(byte[] data)
		{
			return Convert.ToHexString(MD5.HashData(data));
		}

		// What GameStart.Awake sets up before these jobs run: the platform objects, the file roots, the coroutine host
		static void StartGame()
		{
			PlatformManager.instance.InitPlatformInfo();
			StreamingFileUtil.InitStreamPath();
			PersistentFileUtil.InitPersistentPath();
			AssetManager.gameStartMono = new GameObject("GameStart").AddComponent<Host>();
		}

		[Fact]
		public void LogUploadPostsDeviceInfoAndAZippedLog()
		{
			using Web web = new Web(Engine.NewWorld());
			StartGame();
			WWWForm form = new WWWForm();
			form.AddField("deviceInfo", "{\"memory\":3072}");
			LogUpLoadManager.instance.UpLoadInfo(LogUpLoadManager.instance.infoUrl, form);
			long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			LogUpLoadManager.instance.UpLoadLog(LogUpLoadManager.instance.logUrl, "u7", "5/1/2024", "version:1.0.1,ERROR:boom\nline 2");
			Assert.True(EngineLoop.RunUntil(() => web.server.Posts.Count >= 2));
			WebServer.Post info = web.server.Posts.Single(p => p.Url == Web.INFO_URL);
			Assert.Equal("{\"memory\":3072}", info.Fields["deviceInfo"]);
			Assert.True(info.Fields.ContainsKey("uuid"));
			WebServer.Post log = web.server.Posts.Single(p => p.Url == Web.LOG_URL);
			Assert.Equal("u7", log.Fields["userId"]);
			Assert.Equal("0", log.Fields["platform"]);
			Assert.InRange(long.Parse(log.Fields["time"]), before, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
			WebServer.PostedFile file = Assert.Single(log.Files);
			Assert.Equal("log", file.Field);
			Assert.Equal("u7_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log", file.FileName);
			using (ZLibStream z = new ZLibStream(new MemoryStream(file.Data), CompressionMode.Decompress))
			using (StreamReader reader = new StreamReader(z))
			{
				Assert.Equal("version:1.0.1,ERROR:boom\nline 2", reader.ReadToEnd());
			}
			web.Saw("POST " + Web.INFO_URL, "POST " + Web.LOG_URL);
		}

		[Fact]
		public void BigDataPostsAnEventOverHttps()
		{
			using Web web = new Web(Engine.NewWorld());
			StartGame();
			// A manager of its own: the shared one is stopped for good by any earlier GameStart.OnApplicationQuit
			BigDataManager manager = new BigDataManager();
			try
			{
				manager.Send(new Hashtable { { "type", BigDataType.DECOMPRESS_END }, { "useTime", 7654321 } });
				Assert.True(EngineLoop.RunUntil(() => web.server.Posts.Any(p => p.Fields.GetValueOrDefault("info", "").Contains("7654321"))));
			}
			finally
			{
				manager.StopThread();
			}
			WebServer.Post post = web.server.Posts.Single(p => p.Fields.GetValueOrDefault("info", "").Contains("7654321"));
			Assert.Equal(TELEMETRY_URL, post.Url);
			Assert.Equal(BigDataType.DECOMPRESS_END, post.Fields["dataType"]);
			using JsonDocument info = JsonDocument.Parse(post.Fields["info"]);
			Assert.Equal(7654321, info.RootElement.GetProperty("useTime").GetInt32());
			Assert.False(info.RootElement.TryGetProperty("type", out _));
			using JsonDocument head = JsonDocument.Parse(post.Fields["headInfo"]);
			Assert.Equal(Application.identifier, head.RootElement.GetProperty("packageName").GetString());
			web.Saw("CONNECT telemetry.example:443", "POST " + TELEMETRY_URL);
		}

		// The boot without packaged resources (no Resources/VersionTime): GameStart.Awake hands over to the OBB download,
		// which first asks for the config at the address in src
		static ObbHttpManager BootForObb(Web web, bool config = true)
		{
			ObbHttpManager.instance.size = 0;
			ObbHttpManager.instance.fileMd5 = string.Empty;
			if (config)
			{
				web.Put("config.example/server.json", "{\"cdn\":\"" + CDN + "\"}");
			}
			Player.BuildStartScene();
			return ObbHttpManager.instance;
		}

		// obb.json (listing a name and its MD5) and the OBB file; the name is known once Awake has run, and obb.json
		// is asked for in a later frame
		static void PutObb(Web web, string listed, string md5, byte[] obb)
		{
			web.Put("obb/obb.json", "{\"md5\":[{\"name\":\"" + listed + "\",\"hash\":\"" + md5 + "\"}]}");
			if (obb != null)
			{
				web.Put("obb/" + ObbHttpManager.instance.obbName, obb);
			}
		}

		[Fact]
		public void ObbIsDownloadedCheckedAndShownAtBoot()
		{
			using Web web = new Web(Engine.NewWorld());
			byte[] obb = Sample(3 << 20);
			ObbHttpManager obbs = BootForObb(web);
			PutObb(web, obbs.obbName, Md5(obb), obb);
			// The start scene's window (UI Root/ObbContent), shown by NeedLoadObb; at its end it asks for the restart
			ObbDownWin win = obbs.obbWin;
			Assert.True(win.gameObject.activeInHierarchy);
			bool restart = false;
			Application.LogCallback log = (text, stack, type) => restart |= text.StartsWith("C#级别的重启游戏");
			Application.logMessageReceived += log;
			try
			{
				EngineLoop.Frame();
				Assert.StartsWith("0%(", win.DescLabel1.text);
				Assert.True(EngineLoop.RunUntil(() => obbs.exitGame, 20));
				EngineLoop.Run(31);
			}
			finally
			{
				Application.logMessageReceived -= log;
			}
			Assert.False(obbs.loadFail, obbs.errorString);
			Assert.Equal(obb, File.ReadAllBytes(obbs.obbRealPath));
			Assert.False(File.Exists(obbs.obbTempPath));
			Assert.Equal(obb.Length, obbs.size);
			Assert.StartsWith("100%(", win.DescLabel1.text);
			Assert.Equal("3MB / 3MB", win.DescLabel3.text);
			Assert.True(restart);
			Assert.Equal("{\"Obb\":1}", web.server.Posts.Single(p => p.Url == Web.INFO_URL).Fields["deviceInfo"]);
			string file = CDN + obbs.obbName;
			web.Saw("POST " + Web.INFO_URL, "CONNECT config.example:443", "GET " + CONFIG_URL, "CONNECT cdn.example:443", "GET " + CDN + "obb.json",
				"HEAD " + file, "GET " + file);
		}

		[Fact]
		public void ObbDownloadResumesAPartFile()
		{
			using Web web = new Web(Engine.NewWorld());
			byte[] obb = Sample(100000);
			// The part on disk differs from the server's first bytes: only a download of the rest (Range) matches the MD5
			byte[] part = Sample(40000, 9);
			byte[] whole = part.Concat(obb.Skip(part.Length)).ToArray();
			ObbHttpManager obbs = BootForObb(web);
			PutObb(web, obbs.obbName, Md5(whole), obb);
			File.WriteAllBytes(obbs.obbTempPath, part);
			Assert.True(EngineLoop.RunUntil(() => obbs.exitGame, 20));
			Assert.False(obbs.loadFail, obbs.errorString);
			Assert.Equal(whole, File.ReadAllBytes(obbs.obbRealPath));
		}

		[Fact]
		public void ObbFailuresAreReportedAndKeepNoFile()
		{
			using Web web = new Web(Engine.NewWorld());
			byte[] obb = Sample(50000);
			Action<string> fails = error =>
			{
				Assert.True(EngineLoop.RunUntil(() => ObbHttpManager.instance.exitGame, 20));
				Assert.True(ObbHttpManager.instance.loadFail);
				Assert.StartsWith(error, ObbHttpManager.instance.errorString);
				Assert.False(File.Exists(ObbHttpManager.instance.obbRealPath));
				// The start scene's window shows the failure
				EngineLoop.Frame();
				Assert.Equal(ObbHttpManager.instance.errorString, ObbHttpManager.instance.obbWin.DescLabel2.text);
			};
			// No config; then each time the screen's "Re DownLoad" (DoObb) tries again
			ObbHttpManager obbs = BootForObb(web, false);
			fails("Failed to acquire server json config");
			web.Put("config.example/server.json", "{\"cdn\":\"" + CDN + "\"}");
			PutObb(web, "main.1.other.obb", Md5(obb), null);
			obbs.DoObb();
			fails("Failed to acquire MD5 info");
			PutObb(web, obbs.obbName, Md5(obb), null);
			obbs.DoObb();
			fails("Unable to acquire file info");
			PutObb(web, obbs.obbName, Md5(obb), Sample(50000, 5));
			obbs.DoObb();
			fails("MD5 doesn't match");
			Assert.False(File.Exists(obbs.obbTempPath));
		}

		// An installed game at 1.0.1 or another version (small-update start) whose persistent folder holds a bundle the
		// next version drops. "UI/plain" bundles are not zipped (Resources/DeCompress), the others are downloaded as LZ4 .zip files.
		static void InstalledGame(string world, string versionTime = "1.0.1")
		{
			Action<string, string> write = (string path, string text) =>
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(world, path)));
				File.WriteAllText(Path.Combine(world, path), text);
			};
			write("Data/Resources/VersionTime.txt", versionTime);
			write("Data/Resources/Version.txt", Version(""));
			write("Data/Resources/DeCompress.txt", "UI/plain;");
			write("Persistent/ABAsset/VersionTime.txt", versionTime);
			write("Persistent/ABAsset/Version.txt", Version(Ab("Assets/ResourcesData/UI/old", "old.assetbundles", "h0")));
			write("Persistent/ABAsset/old.assetbundles", "old");
			StartGame();
			DecompressPackageFileManager.instance.data.Clear();
			GameVersion.instance.serverVersionTime = string.Empty;
			GameVersion.instance.InitGameVersionConfig(false);
			ResManager.instance.Init();
		}

		static string Version(string ab, string notAB = "")
		{
			return "{\"abList\":[" + ab + "],\"notABList\":[" + notAB + "]}";
		}

		static string Ab(string path, string guid, string hash)
		{
			return "{\"pathName\":\"" + path + "\",\"guidName\":\"" + guid + "\",\"abHash\":\"" + hash + "\",\"md5\":\"\",\"size\":0}";
		}

		static string NotAb(string path, string md5)
		{
			return "{\"pathName\":\"" + path + "\",\"md5\":\"" + md5 + "\",\"size\":0}";
		}

		static byte[] Lz4(byte[] data)
		{
			byte[] block = new byte[LZ4Codec.MaximumOutputSize(data.Length)];
			return block.Take(LZ4Codec.Encode(data, 0, data.Length, block, 0, block.Length)).ToArray();
		}

		// Lua's update through ResManager: the version time, the version file (its count of changed files), the downloads.
		// Returns the URLs reported as failed; stops at the end or at the first failure.
		static List<string> HotUpdate(int files, List<float> progress = null)
		{
			bool? needed = null;
			int count = -1;
			bool end = false;
			List<string> errors = new List<string>();
			ResManager.instance.CheckVersionTime(RES + "VersionTime.txt", need => needed = need);
			Assert.True(EngineLoop.RunUntil(() => needed != null));
			Assert.True(needed);
			ResManager.instance.CheckVersion(RES + "Version.txt", n => count = n);
			Assert.True(EngineLoop.RunUntil(() => count >= 0));
			Assert.Equal(files, count);
			ResManager.instance.StartDown(RES, vo => end |= vo.isEnd, (value, size) => progress?.Add(value), errors.Add);
			Assert.True(EngineLoop.RunUntil(() => end || errors.Count > 0));
			return errors;
		}

		[Fact]
		public void HotUpdateDownloadsChecksAndWritesTheListedFiles()
		{
			string world = Engine.NewWorld();
			using Web web = new Web(world);
			InstalledGame(world);
			byte[] zipped = Sample(5000, 1), plain = Sample(3000, 2), start = Sample(2000, 4), manifest = Sample(100, 6);
			byte[] custom = Encoding.UTF8.GetBytes("custom data");
			web.Put("res/VersionTime.txt", "1.0.2");
			web.Put("res/Version_100000002.txt", Version(
				Ab("Assets/ResourcesData/UI/zipped", "zipped.assetbundles", "h1") + "," + Ab("Assets/ResourcesData/UI/plain", "plain.assetbundles", "h2") + ","
				+ Ab("Assets/ResourcesData/UI/GameStartBg", "bg.assetbundles", "h3") + "," + Ab("ABAsset", "ABAsset", "h4"),
				NotAb("CustomDatas/a.txt", Md5(custom))));
			web.Put("res/AB/zipped_h1.zip", Lz4(zipped));
			web.Put("res/ABAsset/plain_h2.assetbundles", plain);
			web.Put("res/AB/bg_h3.zip", Lz4(start));
			web.Put("res/AB/ABAsset_100000002.zip", Lz4(manifest));
			web.Put("res/CustomDatas/a.txt", custom);
			List<float> progress = new List<float>();
			Assert.Empty(HotUpdate(5, progress));
			string persistent = Application.persistentDataPath + "/";
			Assert.Equal(zipped, File.ReadAllBytes(persistent + "ABAsset/zipped.assetbundles"));
			Assert.Equal(plain, File.ReadAllBytes(persistent + "ABAsset/plain.assetbundles"));
			Assert.Equal(start, File.ReadAllBytes(persistent + "ABAsset/bg.assetbundles"));
			Assert.Equal(manifest, File.ReadAllBytes(persistent + "ABAsset/ABAsset"));
			Assert.Equal(custom, File.ReadAllBytes(persistent + "CustomDatas/a.txt"));
			Assert.False(File.Exists(persistent + "ABAsset/old.assetbundles"));
			Assert.Equal("1.0.2", File.ReadAllText(persistent + "ABAsset/VersionTime.txt"));
			// The version file on disk (saved in order behind the writes) names the new hashes
			Func<string> hashes = () =>
			{
				using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(persistent + "ABAsset/Version.txt"));
				return string.Join(",", doc.RootElement.GetProperty("abList").EnumerateArray().Select(e => e.GetProperty("abHash").GetString()).Order())
					+ ";" + doc.RootElement.GetProperty("notABList")[0].GetProperty("md5").GetString();
			};
			Assert.True(EngineLoop.RunUntil(() => hashes() == "h0,h1,h2,h3,h4;" + Md5(custom)), hashes());
			Assert.NotEmpty(progress);
			Assert.All(progress, value => Assert.InRange(value, 0f, 1f));
			Assert.Contains("GET " + RES + "AB/zipped_h1.zip?version=1.0.2", web.server.Requests);
			web.Saw("GET " + RES + "VersionTime.txt", "GET " + RES + "Version_100000002.txt", "GET " + RES + "AB/zipped_h1.zip",
				"GET " + RES + "ABAsset/plain_h2.assetbundles", "GET " + RES + "AB/bg_h3.zip", "GET " + RES + "AB/ABAsset_100000002.zip",
				"GET " + RES + "CustomDatas/a.txt");
		}

		[Fact]
		public void AServerVersionWithAFirstPartOf22IsNewerThanTheInstalled21()
		{
			// The parts are weighed by powers of 10000: 22.0.0 is past the range of an int
			string world = Engine.NewWorld();
			using Web web = new Web(world);
			InstalledGame(world, "21.0.0");
			web.Put("res/VersionTime.txt", "22.0.0");
			bool? needed = null;
			ResManager.instance.CheckVersionTime(RES + "VersionTime.txt", need => needed = need);
			Assert.True(EngineLoop.RunUntil(() => needed != null));
			Assert.True(needed);
		}

		[Fact]
		public void HotUpdateFailuresAreReportedAndWriteNothing()
		{
			string world = Engine.NewWorld();
			using Web web = new Web(world);
			InstalledGame(world);
			// No version time on the server: Lua hears GAME_UPDATE_ERROR
			List<string> events = new List<string>();
			EventData handler = EventManager.instance.AddHandler("GAME_UPDATE_ERROR", (self, type, args) => events.Add((string)args[0]));
			try
			{
				ResManager.instance.CheckVersionTime(RES + "VersionTime.txt", need => events.Add("answered"));
				Assert.True(EngineLoop.RunUntil(() => events.Count > 0));
				Assert.StartsWith("version:404", Assert.Single(events));
			}
			finally
			{
				EventManager.instance.DelHandler("GAME_UPDATE_ERROR", handler);
			}
			// A custom file that fails its MD5, a bundle the server lacks, a bundle that is not LZ4: each is
			// reported by its URL, nothing is written and the update does not end
			web.Put("res/VersionTime.txt", "1.0.2");
			web.Put("res/CustomDatas/a.txt", "changed");
			web.Put("res/AB/bad_h6.zip", "not an lz4 block at all");
			string[][] cases =
			{
				new[] { Version("", NotAb("CustomDatas/a.txt", Md5(Encoding.UTF8.GetBytes("custom data")))), "CustomDatas/a.txt", "CustomDatas/a.txt" },
				new[] { Version(Ab("Assets/ResourcesData/UI/gone", "gone.assetbundles", "h5")), "AB/gone_h5.zip", "ABAsset/gone.assetbundles" },
				new[] { Version(Ab("Assets/ResourcesData/UI/bad", "bad.assetbundles", "h6")), "AB/bad_h6.zip", "ABAsset/bad.assetbundles" },
			};
			foreach (string[] c in cases)
			{
				InstalledGame(Engine.NewWorld());
				web.Put("res/Version_100000002.txt", c[0]);
				Assert.Equal(new[] { RES + c[1] }, HotUpdate(1));
				EngineLoop.Run(5);
				Assert.False(File.Exists(Application.persistentDataPath + "/" + c[2]));
				Assert.Equal("1.0.1", File.ReadAllText(Application.persistentDataPath + "/ABAsset/VersionTime.txt"));
			}
		}

		[Fact]
		public void HotUpdateGoesOnAfterAFailedFile()
		{
			string world = Engine.NewWorld();
			using Web web = new Web(world);
			InstalledGame(world);
			byte[] manifest = Sample(100, 6);
			web.Put("res/VersionTime.txt", "1.0.2");
			web.Put("res/Version_100000002.txt", Version(Ab("Assets/ResourcesData/UI/gone", "gone.assetbundles", "h5") + "," + Ab("ABAsset", "ABAsset", "h4")));
			web.Put("res/AB/ABAsset_100000002.zip", Lz4(manifest));
			Assert.Equal(new[] { RES + "AB/gone_h5.zip" }, HotUpdate(2));
			// The failure does not stall the queue: the manifest (always last) is still fetched and written
			string file = Application.persistentDataPath + "/ABAsset/ABAsset";
			Assert.True(EngineLoop.RunUntil(() => File.Exists(file) && File.ReadAllBytes(file).SequenceEqual(manifest)));
		}

		[Fact]
		public void AStalledDownloadIsTriedThreeTimesTenSecondsEach()
		{
			string world = Engine.NewWorld();
			using Web web = new Web(world);
			InstalledGame(world);
			web.Put("res/VersionTime.txt", "1.0.2");
			web.Put("res/Version_100000002.txt", Version(Ab("Assets/ResourcesData/UI/slow", "slow.assetbundles", "h7")));
			// A server on this machine that takes each request and never answers
			System.Net.Sockets.TcpListener silent = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			try
			{
				bool? needed = null;
				int count = -1;
				List<string> errors = new List<string>();
				ResManager.instance.CheckVersionTime(RES + "VersionTime.txt", need => needed = need);
				Assert.True(EngineLoop.RunUntil(() => needed != null));
				ResManager.instance.CheckVersion(RES + "Version.txt", n => count = n);
				Assert.True(EngineLoop.RunUntil(() => count == 1));
				float start = Time.unscaledTime;
				ResManager.instance.StartDown("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", vo => { }, null, errors.Add);
				Assert.True(EngineLoop.RunUntil(() => errors.Count > 0, 30));
				// Each retry gets its own 10 s, so the failure comes after about 30 s, not at the first stall
				Assert.InRange(Time.unscaledTime - start, 29f, 32f);
			}
			finally
			{
				silent.Stop();
			}
		}

		static string ThisFile([CallerFilePath] string path = "")
		{
			return path;
		}

		// Every address written in src is one these tests reach, each through the stand-in (web.Saw above);
		// the last, the OBB screen's logo at a fixed IP address, is reached here
		[Fact]
		public void EveryAddressInSrcIsReachedThroughTheStandIn()
		{
			string src = Path.Combine(Path.GetDirectoryName(ThisFile()), "..", "..", "src");
			IEnumerable<string> found = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
				.SelectMany(f => Regex.Matches(File.ReadAllText(f), "(?<!\\\\)\"(https?://[^\"?\\\\]+)").Select(m => m.Groups[1].Value));
			Assert.Equal(new[] { Web.INFO_URL, Web.LOG_URL, CONFIG_URL, TELEMETRY_URL, LOGO_URL }.Order(StringComparer.Ordinal), found.Distinct().Order(StringComparer.Ordinal));
			using Web web = new Web(Engine.NewWorld());
			web.Put("SLGGame/logo.png", new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });
			bool shown = false;
			Application.LogCallback log = (text, stack, type) => shown |= text.StartsWith("加载logo图片成功");
			Application.logMessageReceived += log;
			try
			{
				new GameObject("ObbDownLoad").AddComponent<ObbDownLoad>();
				Assert.True(EngineLoop.RunUntil(() => shown));
			}
			finally
			{
				Application.logMessageReceived -= log;
			}
			web.Saw("GET " + LOGO_URL);
		}
	}
}
