/*
 * Each test builds just the classes involved: a HorizonGrid under a clipped scroll view that
 * reports through Lua callbacks, a DOTween path's waypoint callback, the sprite and texture movie
 * clips, error logs stored by one start and reported at the next, AndroidBright's device calls,
 * and RichLabel's link markup. Every test starts from Engine.NewWorld. The grid tests start Lua
 * with InitLua and destroy it in finally, so no Lua state outlives them.
 */
using System.Collections;
using System.IO;
using DG.Tweening;
using GameFrameWork;
using SLua;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Faults a job run showed, each through the classes the game uses.</summary>
	public class JobRunFaultTests
	{
		// A grid under an anchor at the left edge of a 300-wide clipped scroll view, the parents HorizonGrid looks for.
		private static HorizonGrid NewHorizonGrid()
		{
			LayerManager.instance.LAYER_POOL = new GameObject("Layer_Pool");
			GameObject view = new GameObject("View");
			UIPanel panel = view.AddComponent<UIPanel>();
			panel.clipping = UIDrawCall.Clipping.SoftClip;
			// NGUI's clip region is centre x, centre y, width and height, so a centre of 150 and
			// width of 300 give a clipped area from x 0 to 300.
			panel.baseClipRegion = new Vector4(150, 0, 300, 100);
			view.AddComponent<UIScrollView>();
			UIAnchor anchor = new GameObject("Anchor").AddComponent<UIAnchor>();
			anchor.transform.parent = view.transform;
			anchor.container = view;
			// The anchor pins the grid to the view's left edge.
			anchor.side = UIAnchor.Side.Left;
			GameObject go = new GameObject("Grid");
			go.transform.parent = anchor.transform;
			go.AddComponent<BoxCollider>();
			return go.AddComponent<HorizonGrid>();
		}

		[Fact]
		public void AHorizonGridNarrowerThanItsViewKeepsItsRows()
		{
			Engine.NewWorld();
			LuaManager.InitLua(null);
			try
			{
				HorizonGrid grid = NewHorizonGrid();
				grid.fixedWidth = true;
				grid.itemMinWidth = 50;
				// SetData appends the data count and a space to log, and Bottom appends "bottom ",
				// so log records both the order and the count of the callbacks.
				LuaTable lua = (LuaTable)LuaManager.luaSvr.luaState.doString("local t = { log = '' } t.SetData = function(items, datas) t.log = t.log .. #datas .. ' ' end t.Bottom = function() t.log = t.log .. 'bottom ' end return t", "tgrid");
				grid.RegisterMethod("SetData", (LuaFunction)lua["SetData"]);
				grid.RegisterMethod("BottomHandler", (LuaFunction)lua["Bottom"]);
				grid.SetData(new ArrayList { 1, 2, 3 });
				GameObject item = new GameObject("Item");
				item.AddComponent<CustomGridItem>();
				grid.initGameObjGrid(item);
				// 3 rows of 50 in a 300-wide view: shown at once, and no scroll is read at the next Updates.
				EngineLoop.Run(3);
				// "3 " means SetData ran once with three items and BottomHandler never ran.
				Assert.Equal("3 ", lua["log"]);
			}
			finally
			{
				LuaManager.DestoryLua();
			}
		}

		[Fact]
		public void AHorizonGridLaysItsItemsInOneRowAndReportsTheEndWhenScrolledThere()
		{
			Engine.NewWorld();
			LuaManager.InitLua(null);
			try
			{
				HorizonGrid grid = NewHorizonGrid();
				UIScrollView scroll = grid.transform.parent.parent.GetComponent<UIScrollView>();
				// CalSize makes every item 50 wide and 30 high, and SetData does nothing here, so
				// layout depends only on the sizes Lua reports.
				LuaTable lua = (LuaTable)LuaManager.luaSvr.luaState.doString("local t = { log = '' } t.SetData = function() end t.CalSize = function() return { width = 50, height = 30 } end t.Bottom = function() t.log = t.log .. 'bottom ' end return t", "tgrid");
				grid.RegisterMethod("SetData", (LuaFunction)lua["SetData"]);
				grid.RegisterMethod("CalSize", (LuaFunction)lua["CalSize"]);
				grid.RegisterMethod("BottomHandler", (LuaFunction)lua["Bottom"]);
				ArrayList data = new ArrayList();
				// Twenty items of 50 make a row 1,000 wide, more than three times the 300-wide
				// view, so scrolling is possible.
				for (int i = 0; i < 20; i++)
				{
					data.Add(i);
				}
				grid.SetData(data);
				GameObject item = new GameObject("Item");
				item.AddComponent<CustomGridItem>();
				grid.initGameObjGrid(item);
				EngineLoop.Run(3);
				// Items measured by Lua sit side by side on one row.
				Assert.All(grid.GetPosListByLua(), pos => Assert.Equal(0, pos.y));
				Assert.All(grid.GetComponentsInChildren<CustomGridItem>(), shown => Assert.Equal(0f, shown.transform.localPosition.y));

				// 20 items of 50 in a 300-wide view: halfway is not the end, the far end is.
				scroll.SetDragAmount(0.5f, 0, false);
				EngineLoop.Run(3);
				// An empty log means half-way along did not trigger BottomHandler.
				Assert.Equal("", lua["log"]);
				scroll.SetDragAmount(1, 0, false);
				EngineLoop.Run(3);
				// Only dragging to the far end adds a single "bottom ".
				Assert.Equal("bottom ", lua["log"]);
			}
			finally
			{
				LuaManager.DestoryLua();
			}
		}

		[Fact]
		public void AWaypointCallbackRunsAtEachWaypoint()
		{
			Engine.NewWorld();
			Transform target = new GameObject("walker").transform;
			int waypoints = 0;
			// The tween follows three points along x over 0.5 s, and OnWaypointChange's callback
			// counts each waypoint change.
			TweenSettingManager.instance.OnWaypointChange(target.DOLocalPath(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0) }, 0.5f), () => waypoints++);
			EngineLoop.Run(8);
			// Part-way through the path, two or three waypoints have been reached, depending on
			// exactly where the frame boundaries fall.
			Assert.InRange(waypoints, 2, 3);
			EngineLoop.Run(20);
			// The start is waypoint 0.
			Assert.Equal(4, waypoints);
		}

		[Fact]
		public void BothMovieClipsStepAtTheirFrameTimeAndStopAtTheEnd()
		{
			Engine.NewWorld();
			GameObject spriteGo = new GameObject("sprites");
			ExtendMovieClip sprites = spriteGo.AddComponent<ExtendMovieClip>();
			sprites.srcSprite = spriteGo.AddComponent<UISprite>();
			sprites.frameTime = 0.1f;
			sprites.Play(new[] { "a", "b", "c" });
			// Three sprite tags of 0.1 s frames; as the comment below says, each tag fills 1 / 0.1
			// = 10 slots, so a, b and c each last 1 s of clip time.
			sprites.GoToAndPlay(0, 1);
			GameObject textureGo = new GameObject("textures");
			ExtendTextureMovieClip textures = textureGo.AddComponent<ExtendTextureMovieClip>();
			textures.srcTexture = textureGo.AddComponent<UITexture>();
			textures.frameTime = 0.1f;
			textures.textureList = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
			textures.GoToAndPlay(0);

			// Each sprite tag fills 1 / frameTime slots of frameTime each; each texture waits for its slot.
			EngineLoop.Run(4);
			// After four frames the texture clip is still on the first of its five textures.
			Assert.Same(textures.textureList[0], textures.srcTexture.mainTexture);
			EngineLoop.Run(6);
			Assert.Same(textures.textureList[2], textures.srcTexture.mainTexture);
			EngineLoop.Run(35);
			Assert.Equal("b", sprites.srcSprite.spriteName);
			Assert.Same(textures.textureList[4], textures.srcTexture.mainTexture);
			// By frame 45 the texture clip has shown its last texture and stopped, while the
			// sprite clip is still on its second tag.
			Assert.False(textures.isPlaying);
			EngineLoop.Run(50);
			Assert.Equal("c", sprites.srcSprite.spriteName);
			// By frame 95 the sprite clip has reached c and stopped there.
			Assert.False(sprites.isPlaying);
		}

		[Fact]
		public void AnErrorStoredByOneStartIsReportedByTheNext()
		{
			Engine.NewWorld();
			string version = GameVersion.instance.curVersionTime;
			// The current version is saved and replaced with "1.0.0" so the reported text is
			// predictable; finally puts the saved value back.
			GameVersion.instance.curVersionTime = "1.0.0";
			string reported = null;
			// The handler keeps only the last string sent with LOG_WRITE.
			EventData handler = EventManager.instance.AddHandler("LOG_WRITE", (self, type, args) => reported = (string)args[0]);
			try
			{
				LocalData.instance().InitData();
				LogManager first = new LogManager();
				first.LogError("first");
				first.WriteLog();
				// The next start reads the stored data from the file.
				LocalData.instance().InitData();
				LogManager next = new LogManager();
				next.LogError("second");
				next.WriteLog(true);
				// The report lists the newer error before the stored one. Each entry carries the
				// version, the error text and "[END]\n".
				Assert.Equal("version:1.0.0,ERROR:second [END]\nversion:1.0.0,ERROR:first [END]\n", reported);
			}
			finally
			{
				EventManager.instance.DelHandler("LOG_WRITE", handler);
				GameVersion.instance.curVersionTime = version;
			}
		}

		[Fact]
		public void AndroidBrightsDeviceCallsAnswer()
		{
			Engine.NewWorld();
			Directory.CreateDirectory(Application.persistentDataPath);
			// A 5-byte pkg.bin in the persistent folder is what getPkgSize("pkg") is expected to
			// measure.
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "pkg.bin"), new byte[5]);
			AndroidBright bright = new GameObject("AndroidBright").AddComponent<AndroidBright>();
			bright.Vibrate(100);
			// The vibrate calls only need to return without throwing.
			bright.Vibrate(new long[] { 0, 100 }, 0);
			Assert.True(bright.getSDAvailableSize() > 0);
			Assert.Equal(AndroidFrameWorkManager.instance.getLanguage(), bright.getLanguage());
			long size = -1;
			// The size arrives through the callback; -1 stays if it never runs.
			bright.getPkgSize(v => size = v, "pkg");
			Assert.Equal(5, size);
		}

		[Fact]
		public void TwoLinksInAMessageMakeTwoUrls()
		{
			Engine.NewWorld();
			GameObject go = new GameObject("Chat");
			UILabel label = go.AddComponent<UILabel>();
			go.AddComponent<RichLabel>().text = "[#LINK(item,1)]Sword[#LEND] and [#LINK(hero,2)]Ann[#LEND]";
			// Setting RichLabel.text writes to the UILabel on the same object, turning each
			// [#LINK(kind,id)]text[#LEND] into [url=kind,id]text[/url]; both links must be
			// converted, not just the first.
			Assert.Equal("[url=item,1]Sword[/url] and [url=hero,2]Ann[/url]", label.text);
		}
	}
}
