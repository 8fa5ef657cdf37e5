/*
 * Drives WinsManager through opening, showing, hiding, closing and disposing windows, in a fresh
 * scene per test. TuiWorld.Make builds that scene: it clears the windows, loaded assets and
 * recorded handlers left by the last test, writes the given prefab texts as zipped bundles with
 * their version and manifest files, loads them through AssetManager, and makes the UI Root with
 * its layers. A Pump object then sets TimeUtil.unscaledTime and ticks WinsManager and AssetManager
 * each frame, so the tests move the game forward with EngineLoop frames. Events are caught through
 * On or RecordWindowEvents, whose handlers the next Make removes, and the tests check event order,
 * panel depths and whether an instance is kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using GameFrameWork;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start scene's UI Root with its layers, and a shipped bundle set that AssetManager reads.</summary>
	internal static class TuiWorld
	{
		// TimeUtil.unscaledTime keeps rising across tests, as it does across a game restart, so a freeze
		// left in WinsManager by an earlier test is already over.
		private static float _timeBase;
		/// <summary>
		/// Handlers added through On, with the EventData that AddHandler returned; Make deletes
		/// them so a finished test's lambdas stop recording.
		/// </summary>
		private static readonly List<KeyValuePair<string, EventData>> _handlers = new List<KeyValuePair<string, EventData>>();

		/// <summary>Does per frame what GameStart.Update does for the windows and the asset loads.</summary>
		public class Pump : MonoBehaviour
		{
			/// <summary>
			/// Set by Make to that world's time base; Update adds the engine's unscaled time to it.
			/// </summary>
			public float timeBase;

			private void Update()
			{
				// Set before the window and asset updates so both see this frame's time.
				TimeUtil.unscaledTime = timeBase + Time.unscaledTime;
				WinsManager.instance.Update();
				AssetManager.Update();
			}
		}

		/// <summary>
		/// A new world with "UI Root" and its Layer_* objects (LayerManager.init), the handlers and windows of
		/// earlier tests removed, and the bundles: key = asset path under Assets/ResourcesData, value = its
		/// text. Each top folder of the keys is one bundle, shipped uncompressed.
		/// </summary>
		public static GameObject Make(Dictionary<string, string> assets)
		{
			// Clears WinsManager and AssetManager first, so Make does not depend on Dispose having
			// run.
			WinsManager.instance.KillAllWin();
			AssetManager.DestroyAll();
			string root = Engine.NewWorld();
			// Starts one second past the last value: a clock left at 42.3 gives a base of 43.3, so
			// time does not run backward between tests.
			_timeBase = TimeUtil.unscaledTime + 1;
			TimeUtil.unscaledTime = _timeBase;
			foreach (KeyValuePair<string, EventData> handler in _handlers)
			{
				EventManager.instance.DelHandler(handler.Key, handler.Value);
			}
			_handlers.Clear();
			Input.ResetAll();
			string data = Path.Combine(root, "Data");
			// The stand-in's player platform reads shipped files from <dataPath>/config.
			string stream = Path.Combine(data, "config");
			Dictionary<string, Dictionary<string, string>> bundles = new Dictionary<string, Dictionary<string, string>>();
			foreach (KeyValuePair<string, string> asset in assets)
			{
				// The text up to the first '/' names the bundle, so "UI/Test/WinA.prefab" goes
				// into bundle "UI"; a key with no '/' makes IndexOf return -1 and Substring throw.
				string folder = asset.Key.Substring(0, asset.Key.IndexOf('/'));
				if (!bundles.ContainsKey(folder))
				{
					bundles[folder] = new Dictionary<string, string>();
				}
				// Entry names are the full path in lower case, e.g.
				// "assets/resourcesdata/ui/test/wina.prefab".
				bundles[folder][("Assets/ResourcesData/" + asset.Key).ToLowerInvariant()] = asset.Value;
			}
			StringBuilder list = new StringBuilder(), manifest = new StringBuilder(), plain = new StringBuilder();
			foreach (KeyValuePair<string, Dictionary<string, string>> bundle in bundles)
			{
				string guid = bundle.Key.ToLowerInvariant();
				// One abList entry per bundle; its file name is the lower-case bundle name plus
				// ".assetbundles", and every bundle gets abHash "h".
				list.Append(list.Length > 0 ? "," : "").Append("{\"pathName\":\"Assets/ResourcesData/" + bundle.Key + "\",\"guidName\":\"" + guid + ".assetbundles\",\"abHash\":\"h\",\"md5\":\"\",\"size\":1}");
				// The manifest key joins the bundle name with the same "h", e.g.
				// "ui_h.assetbundles".
				manifest.Append(manifest.Length > 0 ? "," : "").Append("\"" + guid + "_h.assetbundles\":{\"hash\":\"h\"}");
				// DeCompress.txt lists each bundle path followed by a ';'.
				plain.Append("Assets/ResourcesData/" + bundle.Key + ";");
				// Each bundle becomes a zip under config/ABAsset holding one entry per asset.
				Zip(Path.Combine(stream, "ABAsset", guid + ".assetbundles"), bundle.Value);
			}
			File.WriteAllText(Path.Combine(data, "Resources", "VersionTime.txt"), "1.0.0");
			File.WriteAllText(Path.Combine(data, "Resources", "DeCompress.txt"), plain.ToString());
			File.WriteAllText(Path.Combine(data, "Resources", "Version.txt"), "{\"abList\":[" + list + "],\"notABList\":[]}");
			// The manifest is itself a zip named ABAsset with the single entry
			// "assetbundlemanifest".
			Zip(Path.Combine(stream, "ABAsset", "ABAsset"), new Dictionary<string, string> { { "assetbundlemanifest", "{\"bundles\":{" + manifest + "}}" } });
			// These calls come after every file is written, so the paths, version config and
			// manifest they set up see this test's bundles.
			StreamingFileUtil.InitStreamPath();
			PersistentFileUtil.InitPersistentPath();
			GameVersion.instance.InitGameVersionConfig(false);
			// The callback does nothing; nothing here waits on it.
			AssetManager.LoadAllManifest(m => { });

			GameObject uiRoot = new GameObject("UI Root");
			uiRoot.AddComponent<UIRoot>();
			// The layer objects exist under UI Root before LayerManager.init runs, so init can
			// find them.
			foreach (string layer in new[] { "Pool", "HUD", "SCENE", "MENU", "UI", "TOP_UI", "EFFECT", "GUIDE", "LOADING", "TIPS" })
			{
				new GameObject("Layer_" + layer).transform.parent = uiRoot.transform;
			}
			LayerManager.instance.init();
			// Added last, so its first Update runs with the layers and the manifest already in
			// place.
			new GameObject("Pump").AddComponent<Pump>().timeBase = _timeBase;
			return uiRoot;
		}

		private static void Zip(string file, Dictionary<string, string> entries)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			using (FileStream fs = File.Create(file))
			using (ZipArchive zip = new ZipArchive(fs, ZipArchiveMode.Create))
			{
				foreach (KeyValuePair<string, string> entry in entries)
				{
					// Each entry stream is disposed before the next CreateEntry, since a
					// ZipArchive in Create mode allows only one open entry at a time.
					using (Stream s = zip.CreateEntry(entry.Key).Open())
					{
						byte[] bytes = Encoding.UTF8.GetBytes(entry.Value);
						s.Write(bytes, 0, bytes.Length);
					}
				}
			}
		}

		/// <summary>A window prefab: a Windows component with keepTime, and a child UIPanel at depth 2.</summary>
		public static string WindowPrefab(string name, double keepTime)
		{
			// The child panel's depth 2 is what the depth asserts end in, e.g. 500002 and 401002.
			return "{\"name\":\"" + name + "\",\"components\":[{\"type\":\"Windows\",\"fields\":{\"keepTime\":" + keepTime + "}}]," +
				"\"children\":[{\"name\":\"Panel\",\"components\":[{\"type\":\"UIPanel\",\"fields\":{\"depth\":2}}]}]}";
		}

		/// <summary>Adds an event handler that the next Make removes.</summary>
		public static void On(string type, EventManager.EventHandler handler)
		{
			// The returned EventData is kept so DelHandler can later remove exactly this handler.
			_handlers.Add(new KeyValuePair<string, EventData>(type, EventManager.instance.AddHandler(type, handler)));
		}

		/// <summary>Records "EVENT prefab" for the window events WinsManager sends.</summary>
		public static List<string> RecordWindowEvents()
		{
			List<string> events = new List<string>();
			foreach (string type in new[] { "WINDOW_LIFE_READY_OPEN", "WINDOW_OPEN", "WINDOW_HIDE", "WINDOW_SHOW", "WINDOW_LIEF_READY_CLOSE", "WINDOW_CLOSE" })
			{
				// args[0] is the prefab path, so entries read like "WINDOW_OPEN
				// UI/Test/WinA.prefab", which is what the tests search for.
				On(type, (self, eventType, args) => events.Add(eventType + " " + args[0]));
			}
			return events;
		}

		public static int PanelDepth(Windows win)
		{
			// The true argument includes inactive children, so a hidden window's depth can still
			// be read.
			return win.GetComponentInChildren<UIPanel>(true).depth;
		}
	}

	/// <summary>
	/// xUnit makes a new instance per test and calls Dispose after it, so windows and assets do not
	/// outlast a test that fails midway.
	/// </summary>
	public class WindowTests : IDisposable
	{
		private const string WinA = "UI/Test/WinA.prefab";
		private const string WinB = "UI/Test/WinB.prefab";

		public void Dispose()
		{
			WinsManager.instance.KillAllWin();
			AssetManager.DestroyAll();
		}

		[Fact]
		public void WindowOpenedByPrefabRunsItsLifeCycleUntilDisposedAfterItsKeepTime()
		{
			TuiWorld.Make(new Dictionary<string, string> { { WinA, TuiWorld.WindowPrefab("WinA", 15000) } });
			List<string> events = TuiWorld.RecordWindowEvents();
			// Starts the clock whose periodic check disposes closed windows.
			ServerTimeManager.instance.InitTime();
			WinsManager wins = WinsManager.instance;
			GameObject ui = LayerManager.instance.UI;

			wins.OpenWin(WinA, ui, "data");
			Assert.True(EngineLoop.RunUntil(() => events.Contains("WINDOW_OPEN " + WinA)));
			Windows win = wins.GetWin(WinA);
			Assert.True(win.isAlive && win.isShow && win.gameObject.activeInHierarchy);
			Assert.Same(ui.transform, win.transform.parent);
			// A lone window in the UI layer gets 500002, ending in its panel's depth 2.
			Assert.Equal(500002, TuiWorld.PanelDepth(win));

			wins.HideWin(WinA);
			// Hiding only deactivates the object; the window stays alive and is not closed.
			Assert.False(win.gameObject.activeSelf);
			Assert.True(win.isAlive);
			wins.ShowWin(WinA);
			Assert.True(win.gameObject.activeSelf);

			wins.CloseWin(WinA, false, null);
			// Closing runs over frames, so the test waits for WINDOW_CLOSE rather than checking at
			// once.
			Assert.True(EngineLoop.RunUntil(() => events.Contains("WINDOW_CLOSE " + WinA)));
			Assert.False(win.isAlive || win.gameObject.activeSelf);
			// A closed window is kept and opened again without a new load.
			wins.OpenWin(WinA, ui);
			Assert.True(EngineLoop.RunUntil(() => win.isAlive));
			Assert.Same(win, wins.GetWin(WinA));
			wins.CloseWin(WinA, false, null);
			// A few frames let the second close finish before isAlive is checked.
			EngineLoop.Run(5);
			Assert.False(win.isAlive);

			// Only event types are compared, since every argument is WinA; the second open and
			// close send the same events minus HIDE and SHOW.
			Assert.Equal(new[] { "WINDOW_LIFE_READY_OPEN", "WINDOW_OPEN", "WINDOW_HIDE", "WINDOW_SHOW", "WINDOW_LIEF_READY_CLOSE", "WINDOW_CLOSE",
				"WINDOW_LIFE_READY_OPEN", "WINDOW_OPEN", "WINDOW_LIEF_READY_CLOSE", "WINDOW_CLOSE" }, events.ConvertAll(e => e.Split(' ')[0]));
			// ServerTimeManager's check every 10 s: closed for less than keepTime (15 s), then for more.
			EngineLoop.Run(300);
			Assert.True(wins.HasInstance(WinA));
			EngineLoop.Run(300);
			Assert.False(wins.HasInstance(WinA));
			// Unity's == reports a destroyed object as null, so this shows the instance was
			// destroyed, not just dropped by the manager.
			Assert.True(win == null);
		}

		[Fact]
		public void OpenQueueTakesOneStepPerFrameAndStacksALayerByActiveTime()
		{
			// keepTime 60000 keeps both windows from being disposed while the test runs.
			TuiWorld.Make(new Dictionary<string, string> { { WinA, TuiWorld.WindowPrefab("WinA", 60000) }, { WinB, TuiWorld.WindowPrefab("WinB", 60000) } });
			List<string> events = TuiWorld.RecordWindowEvents();
			WinsManager wins = WinsManager.instance;
			GameObject menu = LayerManager.instance.MENU;

			wins.OpenWin(WinA, menu);
			wins.OpenWin(WinB, menu);
			// The first frame only starts A: its ready-open is the one event so far.
			EngineLoop.Frame();
			Assert.Equal(new[] { "WINDOW_LIFE_READY_OPEN " + WinA }, events);
			// The next frame builds A and takes nothing else from the queue.
			EngineLoop.Frame();
			Assert.DoesNotContain("WINDOW_LIFE_READY_OPEN " + WinB, events);
			EngineLoop.Frame();
			Assert.Contains("WINDOW_LIFE_READY_OPEN " + WinB, events);
			Assert.True(EngineLoop.RunUntil(() => events.Contains("WINDOW_OPEN " + WinB)));

			Windows a = wins.GetWin(WinA), b = wins.GetWin(WinB);
			// Both end in 002 from the panel depth; B, stacked above A, is 1000 higher: 401002
			// against 400002.
			Assert.Equal(400002, TuiWorld.PanelDepth(a));
			Assert.Equal(401002, TuiWorld.PanelDepth(b));
			Assert.True(wins.WinIsTopInLayer(WinB));
			// A window of another layer counts from its own base and leaves this layer's order alone.
			GameObject tipObj = new GameObject("Tip");
			tipObj.AddComponent<Windows>();
			new GameObject("Panel").AddComponent<UIPanel>().transform.parent = tipObj.transform;
			// RealyOpenWin takes an object already built, skipping the queue and the load, so its
			// depth is set at once.
			wins.RealyOpenWin(tipObj, "UI/Test/Tip.prefab", LayerManager.instance.TIPS, null);
			Assert.Equal(1000000, TuiWorld.PanelDepth(tipObj.GetComponent<Windows>()));
			Assert.Equal(401002, TuiWorld.PanelDepth(b));

			// Showing A again makes it the latest, so it goes on top; hiding it lets B down to the base.
			EngineLoop.Frame();
			// The frame before lets time move on, so A's new active time is later than B's; A and
			// B then swap depths, 401002 and 400002.
			wins.ShowWin(WinA);
			Assert.Equal(401002, TuiWorld.PanelDepth(a));
			Assert.Equal(400002, TuiWorld.PanelDepth(b));
			Assert.True(wins.WinIsTopInLayer(WinA));
			Assert.False(wins.WinIsTopInLayer(WinB));
		}

		[Fact]
		public void ClosingAWindowStillLoadingCancelsItAndALaterOpenStillWorks()
		{
			TuiWorld.Make(new Dictionary<string, string> { { WinA, TuiWorld.WindowPrefab("WinA", 60000) } });
			List<string> events = TuiWorld.RecordWindowEvents();
			WinsManager wins = WinsManager.instance;
			GameObject menu = LayerManager.instance.MENU;

			wins.OpenWin(WinA, menu);
			// Calling Update directly moves the queue on without a Pump frame, so
			// AssetManager.Update does not run and the load cannot finish yet.
			wins.Update();
			wins.Update();
			// The load has started and has not come back yet.
			Assert.Null(wins.GetWin(WinA));
			// The window already counts as showing while GetWin still returns null.
			Assert.True(wins.isWindowShowing(WinA));
			wins.CloseWin(WinA, false, null);
			wins.Update();
			wins.Update();
			// Thirty frames give the load time to end; the canceled window must still not open.
			EngineLoop.Run(30);
			Assert.DoesNotContain("WINDOW_OPEN " + WinA, events);
			Assert.False(wins.HasInstance(WinA));
			Assert.False(wins.isWindowShowing(WinA));

			// Reopening after the cancel must load and show as normal.
			wins.OpenWin(WinA, menu);
			Assert.True(EngineLoop.RunUntil(() => events.Contains("WINDOW_OPEN " + WinA)));
			Assert.True(wins.GetWin(WinA).gameObject.activeInHierarchy);
		}

		[Fact]
		public void KillingAllWindowsWhileOneIsLoadingLeavesNoWindowWhenTheLoadEnds()
		{
			TuiWorld.Make(new Dictionary<string, string> { { WinA, TuiWorld.WindowPrefab("WinA", 60000) } });
			List<string> events = TuiWorld.RecordWindowEvents();
			WinsManager wins = WinsManager.instance;

			wins.OpenWin(WinA, LayerManager.instance.MENU);
			wins.Update();
			wins.Update();
			Assert.Null(wins.GetWin(WinA));
			// What a restart does first.
			wins.KillAllWin();
			EngineLoop.Run(30);
			Assert.DoesNotContain("WINDOW_OPEN " + WinA, events);
			Assert.False(wins.HasInstance(WinA));
			Assert.False(wins.isWindowShowing(WinA));
			// No Windows object is left in the scene once the load has ended.
			Assert.Null(UnityEngine.Object.FindObjectOfType<Windows>());
		}

		[Fact]
		public void FullScreenOpenFreezesTheQueueForOpenForzenAndACloseEffectHoldsTheCloseForDelayClose()
		{
			// No bundles: the window is built by hand and opened with RealyOpenWin, so nothing is
			// loaded.
			TuiWorld.Make(new Dictionary<string, string>());
			Dictionary<string, float> at = new Dictionary<string, float>();
			foreach (string type in new[] { "WINDOW_LIEF_READY_CLOSE", "WINDOW_CLOSE" })
			{
				// Records the TimeUtil time of each event, which Pump sets every frame.
				TuiWorld.On(type, (self, eventType, args) => at[eventType] = TimeUtil.unscaledTime);
			}
			Windows win = new GameObject("Full").AddComponent<Windows>();
			// openForzen 1 holds the queue for 1 s after the open, so the close asked for right
			// away waits until then.
			win.openForzen = 1;
			// delayClose 0.5 then spaces WINDOW_LIEF_READY_CLOSE and WINDOW_CLOSE by half a
			// second.
			win.delayClose = 0.5f;
			float opened = TimeUtil.unscaledTime;
			WinsManager.instance.RealyOpenWin(win.gameObject, "UI/Test/Full.prefab", LayerManager.instance.UI, null);
			WinsManager.instance.CloseWin("UI/Test/Full.prefab", false, null);
			Assert.True(EngineLoop.RunUntil(() => at.ContainsKey("WINDOW_CLOSE")));
			// Each range allows 0.1 s over the expected wait for frame steps.
			Assert.InRange(at["WINDOW_LIEF_READY_CLOSE"] - opened, 1f, 1.1f);
			Assert.InRange(at["WINDOW_CLOSE"] - at["WINDOW_LIEF_READY_CLOSE"], 0.5f, 0.6f);
		}

		[Fact]
		public void DisposeCheckKillsAWindowClosedWithKillAndNeverOneKeptForever()
		{
			TuiWorld.Make(new Dictionary<string, string>());
			List<string> events = TuiWorld.RecordWindowEvents();
			WinsManager wins = WinsManager.instance;
			GameObject effect = LayerManager.instance.EFFECT;
			Windows killed = new GameObject("Killed").AddComponent<Windows>();
			Windows kept = new GameObject("Kept").AddComponent<Windows>();
			// With keepTime -1, CheckDispose below must leave this window's instance in place.
			kept.keepTime = -1;
			wins.RealyOpenWin(killed.gameObject, "UI/Test/Killed.prefab", effect, null);
			wins.RealyOpenWin(kept.gameObject, "UI/Test/Kept.prefab", effect, null);
			int killedId = killed.winId;
			// true is the kill flag; Kept is closed without it.
			wins.CloseWin("UI/Test/Killed.prefab", true, null);
			wins.CloseWin("UI/Test/Kept.prefab", false, null);
			Assert.True(EngineLoop.RunUntil(() => events.FindAll(e => e.StartsWith("WINDOW_CLOSE")).Count == 2));
			// Two more frames so both closes have finished before the check.
			EngineLoop.Run(2);

			// Called directly rather than waiting for ServerTimeManager's timer.
			wins.CheckDispose();
			Assert.False(wins.HasInstance("UI/Test/Killed.prefab"));
			Assert.True(wins.HasInstance("UI/Test/Kept.prefab"));
			// Destroy takes effect at the end of a frame, so one frame passes before killed
			// compares equal to null.
			EngineLoop.Frame();
			Assert.True(killed == null);
			// The killed window's id is given to the next window.
			Windows next = new GameObject("Next").AddComponent<Windows>();
			wins.RealyOpenWin(next.gameObject, "UI/Test/Next.prefab", effect, null);
			// The killed window's id is freed and handed out again, so the new window gets the
			// same number.
			Assert.Equal(killedId, next.winId);
		}
	}
}
