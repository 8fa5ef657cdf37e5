/*
 * Tests the world-map quads, sprites, march lines, fog and camera-driven map pieces inside a
 * simulated engine world. Each test starts with Engine.NewWorld, builds its objects and a
 * texture-pack atlas from inline JSON, then steps frames through EngineLoop. The assertions check
 * mesh vertices, UVs, colours, transforms and the data handed to a registered sender. Tests that
 * need per-frame map animation or timing add GameUpdateDriver before running frames.
 */
using System.Collections;
using System.Linq;
using GameFrameWork;
using SLua;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Does per frame what GameStart.Update does for the map and the siege (GameStart.cs:267-276).</summary>
	public class GameUpdateDriver : MonoBehaviour
	{
		/// <summary>
		/// Copies the engine time scale into TimeUtil first, then runs the three static updates in
		/// this order each frame.
		/// </summary>
		void Update()
		{
			TimeUtil.timeScale = Time.timeScale;
			ThreadMonoBehavior.StaticUpdate();
			GPUSkinningPlayerMono.StaticUpdate();
			WorldMapUpdateManager.Update();
		}

		/// <summary>
		/// Creates a GameObject named "GameStart" that carries the driver, so Update runs on every
		/// frame stepped after this call.
		/// </summary>
		public static GameUpdateDriver Start()
		{
			return new GameObject("GameStart").AddComponent<GameUpdateDriver>();
		}
	}

	public class WorldMapTests
	{
		// A 256x256 atlas: a plain frame, a rotated one and two trimmed sprite frames.
		const string AtlasJson = @"{""frames"":{
			""grass"":{""frame"":{""x"":64,""y"":32,""w"":128,""h"":64},""rotated"":false,""trimmed"":false,""spriteSourceSize"":{""x"":0,""y"":0,""w"":128,""h"":64},""sourceSize"":{""w"":128,""h"":64}},
			""sand"":{""frame"":{""x"":0,""y"":0,""w"":128,""h"":64},""rotated"":true,""trimmed"":false,""spriteSourceSize"":{""x"":0,""y"":0,""w"":128,""h"":64},""sourceSize"":{""w"":128,""h"":64}},
			""tree1"":{""frame"":{""x"":0,""y"":128,""w"":40,""h"":60},""rotated"":false,""trimmed"":true,""spriteSourceSize"":{""x"":10,""y"":4,""w"":40,""h"":60},""sourceSize"":{""w"":64,""h"":64}},
			""tree2"":{""frame"":{""x"":64,""y"":128,""w"":40,""h"":60},""rotated"":false,""trimmed"":true,""spriteSourceSize"":{""x"":10,""y"":4,""w"":40,""h"":60},""sourceSize"":{""w"":64,""h"":64}}},
			""meta"":{""size"":{""w"":256,""h"":256}}}";

		/// <summary>
		/// Clears the static quad config table and update manager, so pools and updates left by an
		/// earlier test don't count in the next one. The first test's Single assertion on
		/// configTable relies on this.
		/// </summary>
		static GameObject NewAtlas(string materialName)
		{
			WorldMapBaseQuad.configTable.Clear();
			WorldMapUpdateManager.RemoveAll();
			TexturePackMaterial pack = new GameObject("atlas").AddComponent<TexturePackMaterial>();
			// The material is named so the UI sprite test can check that its copy keeps the name.
			pack.material = new Material(Shader.Find("Unlit/Transparent")) { name = materialName };
			pack.textureJsonConfig = AtlasJson;
			return pack.gameObject;
		}

		/// <summary>
		/// The pool steps set how many objects one call creates: 3 for an ordinary back tile and 2
		/// for a name such as "grass1-1".
		/// </summary>
		static WorldMapController NewController()
		{
			WorldMapController map = new GameObject("WorldMap").AddComponent<WorldMapController>();
			map.TileQuad = new GameObject("TileQuad", typeof(QuadTile));
			map.TileBuilding = new GameObject("TileBuilding", typeof(QuadSprite));
			map.PoolAddStep = 3;
			map.PoolSpecialAddStep = 2;
			return map;
		}

		static Mesh MeshOf(Component c)
		{
			// Reads back the shared mesh the component built, so tests check exactly what is
			// rendered.
			return c.GetComponent<MeshFilter>().sharedMesh;
		}

		/// <summary>
		/// Back tiles come from the atlas's "grass" frame: a 128x64 frame becomes a 2:1 diamond
		/// with top, left, right and bottom corners.
		/// </summary>
		[Fact]
		public void BackTilesArePooledAsDiamondsCutFromTheAtlasAndPlacedFromLua()
		{
			Engine.NewWorld();
			GameObject atlas = NewAtlas("ground");
			WorldMapController map = NewController();
			GameObject[] tiles = map.CreateBackQuad("grass", atlas, 128);
			Assert.Equal(3, tiles.Length);
			Assert.Equal(2, map.CreateBackQuad("grass1-1", atlas, 128).Length);
			Assert.All(tiles, t => Assert.False(t.activeSelf));
			Mesh mesh = MeshOf(tiles[0].transform);
			Assert.Equal(new[] { new Vector3(0, 0.5f, 0), new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(0, -0.5f, 0) }, mesh.vertices);
			// Grass sits at x 64..192 and y 32..96 in the 256 atlas, with v flipped. That gives a
			// centre u of 128/256 = 0.5, a top v of 1 - 32/256 = 0.875, a middle v of 0.75, a
			// bottom v of 0.625, and side u values of 0.25 and 0.75.
			Assert.Equal(new[] { new Vector2(0.5f, 0.875f), new Vector2(0.25f, 0.75f), new Vector2(0.75f, 0.75f), new Vector2(0.5f, 0.625f) }, mesh.uv);
			Assert.Equal(6, mesh.triangles.Length);
			Assert.All(mesh.colors, c => Assert.Equal(Color.white, c));
			// Back tiles share the atlas material itself, unlike the UI sprite below, which gets a
			// copy.
			Assert.Same(atlas.GetComponent<TexturePackMaterial>().material, tiles[0].GetComponent<MeshRenderer>().sharedMaterial);
			// Two pools built from one atlas leave a single entry in the table.
			Assert.Single(WorldMapBaseQuad.configTable);

			// Lua re-inits a pooled tile on a rotated frame with the dark mask.
			QuadTile tile = tiles[1].GetComponent<QuadTile>();
			tile.TexturePackPrefab = atlas;
			tile.TileResName = "sand";
			tile.ShowMask = true;
			tile.ReInit();
			// The rotated sand frame fills a region 64 wide and 128 high (u 0..0.25, v 1..0.5). So
			// the diamond's top corner takes the region's right middle, its left corner the top
			// middle, its right corner the bottom middle and its bottom corner the left middle.
			Assert.Equal(new[] { new Vector2(0.25f, 0.75f), new Vector2(0.125f, 1), new Vector2(0.125f, 0.5f), new Vector2(0, 0.75f) }, MeshOf(tile).uv);
			// With ShowMask set, every vertex colour becomes a 0.75 grey, with alpha kept at 1.
			Assert.All(MeshOf(tile).colors, c => Assert.Equal(new Color(0.75f, 0.75f, 0.75f, 1), c));

			// Tile i goes to (x, y, y / 10) from the flat position list.
			LuaManager.InitLua(null);
			try
			{
				// The position list is flat, with two numbers per tile. Tile 1 gets (3, 20) and z
				// = 20 / 10 = 2, and tile 2 gets (-1.5, 4) and z = 0.4.
				LuaTable list = LuaManager.CreatLuaTable();
				LuaTable pos = LuaManager.CreatLuaTable();
				list[1] = tiles[0].transform;
				list[2] = tiles[2].transform;
				pos[1] = 3;
				pos[2] = 20;
				pos[3] = -1.5;
				pos[4] = 4;
				map.SetTilesPosition(list, pos);
				Assert.Equal(new Vector3(3, 20, 2), tiles[0].transform.position);
				Assert.Equal(new Vector3(-1.5f, 4, 0.4f), tiles[2].transform.position);
			}
			finally
			{
				// Runs in finally so that a failed assertion still tears down the Lua state before
				// the next test.
				LuaManager.DestoryLua();
			}
		}

		/// <summary>
		/// Monster pools use the trimmed tree frames at scale 64 around origin (32, 64), and only
		/// active sprites advance their frame when the map updates.
		/// </summary>
		[Fact]
		public void SpritePoolsAnimateOnlyActiveSpritesOnTheMapUpdate()
		{
			Engine.NewWorld();
			GameUpdateDriver.Start();
			GameObject atlas = NewAtlas("monsters");
			WorldMapController map = NewController();
			GameObject[] monsters = map.CreateMonsterQuad(new[] { "tree1", "tree2" }, 64, 32, 64, atlas);
			QuadSprite shown = monsters[0].GetComponent<QuadSprite>();
			QuadSprite hidden = monsters[1].GetComponent<QuadSprite>();
			// The trimmed frame sits 10 px right and 4 px down inside its source, around the origin (32, 64).
			Assert.Equal(new Vector3(-22, 60, 0) / 64, MeshOf(shown).vertices[0]);
			// The bottom-right corner is x = 10 + 40 - 32 = 18 and y = 60 - 60 = 0.
			Assert.Equal(new Vector3(18, 0, 0) / 64, MeshOf(shown).vertices[3]);
			// tree1 starts at atlas (0, 128), so u = 0 and v = 1 - 128/256 = 0.5.
			Assert.Equal(new Vector2(0, 0.5f), MeshOf(shown).uv[0]);

			shown.gameObject.SetActive(true);
			// tree2 starts at x 64, so its first UV moves to u = 64/256 = 0.25.
			Assert.True(EngineLoop.RunUntil(() => shown.currFrameName == "tree2", 2));
			Assert.Equal(new Vector2(0.25f, 0.5f), MeshOf(shown).uv[0]);
			// The inactive sprite stays on its first frame and its first UVs.
			Assert.Equal("tree1", hidden.currFrameName);
			Assert.Equal(new Vector2(0, 0.5f), MeshOf(hidden).uv[0]);

			// Lua re-inits it as a mirrored single frame: the corners swap sides.
			shown.SpriteNames = new[] { "tree1" };
			shown.IsScale = true;
			shown.ReInit();
			// The top-left x is now the former right edge 18, negated.
			Assert.Equal(new Vector3(-18, 60, 0) / 64, MeshOf(shown).vertices[0]);

			// The UI variant draws with its own copy of the atlas material.
			UIQuadSprite ui = new GameObject("ui").AddComponent<UIQuadSprite>();
			ui.TexturePackPrefab = atlas;
			ui.SpriteNames = new[] { "tree2" };
			ui.ReInit();
			// The UI sprite draws with its own material instance, which keeps the atlas material's
			// name and is set on its renderer.
			Assert.NotSame(atlas.GetComponent<TexturePackMaterial>().material, ui.mat);
			Assert.Equal("monsters", ui.mat.name);
			Assert.Same(ui.mat, ui.GetComponent<MeshRenderer>().sharedMaterial);
		}

		/// <summary>
		/// The count argument fixes the pool size, 5 and then 2, rather than PoolAddStep. Each
		/// wonder gets the same trimmed geometry as a monster with the same origin and scale.
		/// </summary>
		[Fact]
		public void WonderPoolHoldsAsManyWondersAsAskedFor()
		{
			Engine.NewWorld();
			GameObject atlas = NewAtlas("wonders");
			WorldMapController map = NewController();
			GameObject[] wonders = map.CreateWonderQuad(new[] { "tree1" }, 32, 64, atlas, 64, 5);
			Assert.Equal(5, wonders.Length);
			Assert.All(wonders, w => Assert.False(w.activeSelf));
			Assert.Equal(new Vector3(-22, 60, 0) / 64, MeshOf(wonders[4].transform).vertices[0]);
			Assert.Equal(2, map.CreateWonderQuad(new[] { "tree1" }, 32, 64, atlas, 64, 2).Length);
		}

		/// <summary>
		/// Colour and the IsResve flag take effect on the first ReInit, giving the index order
		/// 1,2,3,2,1,0 and the red half-alpha colour on every vertex.
		/// </summary>
		[Fact]
		public void BirdSpriteIsDrawnInItsColourOnItsFirstInit()
		{
			Engine.NewWorld();
			GameObject atlas = NewAtlas("birds");
			BirdEffectQuadSprite bird = new GameObject("bird").AddComponent<BirdEffectQuadSprite>();
			bird.TexturePackPrefab = atlas;
			bird.SpriteNames = new[] { "tree1" };
			bird.color = new Color(1, 0, 0, 0.5f);
			bird.IsResve = true;
			bird.ReInit();
			Mesh mesh = MeshOf(bird);
			Assert.Equal(new[] { 1, 2, 3, 2, 1, 0 }, mesh.triangles);
			Assert.All(mesh.colors, c => Assert.Equal(new Color(1, 0, 0, 0.5f), c));
			// Mirrored: the top left corner is the top right one, (10 + 40, -4) / 128, with x negated.
			Assert.Equal(new Vector3(-50, -4, 0) / 128, mesh.vertices[0]);
		}

		[Fact]
		public void MapMoveSendsTheViewAreaWithPackedCellKeys()
		{
			Engine.NewWorld();
			Instruction sent = null;
			// The registered sender captures the Instruction, so the test can read its serverData
			// instead of sending it.
			AppFrame.instance.RegisterSender(9001, 7, ins => sent = ins);
			NewController().MapMoveSend(9001, 7, 2, 30, 40, new[] { 3, 4 }, new[] { 5, 6 }, false, 0);
			Hashtable data = (Hashtable)sent.serverData;
			Assert.Equal(2, data["k"]);
			Assert.Equal(30, data["x"]);
			Assert.Equal(40, data["y"]);
			// Each cell key packs x into the high 16 bits and y into the low bits: (3 << 16) | 5 =
			// 196608 + 5 = 196613.
			Assert.Equal(new[] { 196613, (4 << 16) | 6 }, ((ArrayList)data["coordIds"]).Cast<int>());
		}

		[Fact]
		public void MarchLineScrollsAndPlacesTheArmyByServerTime()
		{
			Engine.NewWorld();
			GameUpdateDriver.Start();
			GameObject go = new GameObject("march", typeof(MeshFilter), typeof(MeshRenderer));
			Transform army = new GameObject("ArmyObject").transform;
			army.parent = go.transform;
			LineSegmentSetting line = go.AddComponent<LineSegmentSetting>();
			EngineLoop.Frame();
			// The arguments (2, 4) and (8, 12) become ends (2, -2) and (8, -6), with x kept and y
			// halved and negated.
			line.SetPosition(2, 4, 8, 12);
			double now = 1.5e12;
			ServerTimeManager.instance.UpdateTime(now);
			// 10 cells in 10 s is 3600 cells an hour; cut from 30 s, so the texture scrolls 3 times as fast.
			line.SetArmyTime(now - 4000, now + 6000, now + 26000, 3600);
			Assert.Equal(3, line.Speed, 5);
			// The army stands at the share of the way still to go, counted from the end (8, -6) back to the start (2, -2).
			foreach (int frames in new[] { 1, 30 })
			{
				EngineLoop.Run(frames);
				// The share still to go is the time left to arrival over the 10000 ms march.
				float left = (float)(now + 6000 - ServerTimeManager.instance.curTime) / 10000;
				Assert.Equal(8 - 6 * left, army.position.x, 0.001);
				Assert.Equal(-6 + 4 * left, army.position.y, 0.001);
			}
			// After 31 frames of 1/30 s about 1 s has passed, so roughly 5 s of the 10 remain.
			Assert.Equal(0.5f, (8 - army.position.x) / 6, 0.01);

			// The texture scrolled 1/30 a frame, then 3/30 a frame.
			Mesh mesh = MeshOf(line);
			Assert.Equal(4, mesh.vertexCount);
			// The first frame scrolled at the default speed 1 (1/30) before the army time was set,
			// then 31 frames ran at speed 3, and u moves negative.
			Assert.Equal(-(1 + 3 * 31) / 30f, mesh.uv[0].x, 0.0001);
			Assert.Equal(0.75f, mesh.uv[0].y);
			Assert.Equal(0.5f, mesh.uv[1].y);
			Assert.All(mesh.uv2, a => Assert.Equal(1, a.x));
			// Once the march is over the army stands at the end.
			line.SetArmyTime(now - 10000, now - 1, now - 1, 3600);
			EngineLoop.Frame();
			Assert.Equal(new Vector3(8, -6, -0.1f), army.position);

			// A long line in show type 1 fades at both ends: 8 corners, alpha 1 outside and 0 inside.
			line.SetPosition(0, 0, 20, 0);
			line.SetShowType(1);
			Assert.Equal(8, MeshOf(line).vertexCount);
			Assert.Equal(new[] { 1f, 1, 0, 0, 0, 0, 1, 1 }, System.Array.ConvertAll(MeshOf(line).uv2, a => a.x));
		}

		/// <summary>
		/// The orthographic size of 5 and aspect of 2 give half extents of 10 wide and 5 high, so
		/// the fog quad's corners are (-10, 5) and (10, -5).
		/// </summary>
		[Fact]
		public void FogCoversTheCameraViewAndFogElementsShowTheirValueUntilTheirDelayEnds()
		{
			Engine.NewWorld();
			GameUpdateDriver.Start();
			Camera cam = new GameObject("cam").AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 5;
			cam.aspect = 2;
			GameObject fog = new GameObject("fog", typeof(MeshFilter), typeof(MeshRenderer));
			// The object is kept inactive until the camera is set, and the mesh is already sized
			// right after it is activated again.
			fog.SetActive(false);
			fog.AddComponent<WorldMapFogController>().worldCamera = cam;
			fog.SetActive(true);
			Assert.Equal(new Vector3(-10, 5, 0), MeshOf(fog.transform).vertices[0]);
			Assert.Equal(new Vector3(10, -5, 0), MeshOf(fog.transform).vertices[3]);

			GameObject cell = new GameObject("cell", typeof(MeshFilter));
			// The element is inactive while its value and delay are set. Activating it shows the
			// grey (0.3, 0.3, 0.3) at once, and a new value shows after one frame.
			cell.SetActive(false);
			FogElementSetting element = cell.AddComponent<FogElementSetting>();
			element.mValue = 0.3f;
			element.delayTime = 0.5f;
			cell.SetActive(true);
			Assert.All(MeshOf(element).colors, c => Assert.Equal(new Color(0.3f, 0.3f, 0.3f), c));
			element.mValue = 0.8f;
			EngineLoop.Frame();
			Assert.All(MeshOf(element).colors, c => Assert.Equal(new Color(0.8f, 0.8f, 0.8f), c));
			// After 11 frames (about 0.37 s) the 0.5 s delay hasn't ended, and after 17 frames
			// (about 0.57 s) the cell is destroyed.
			EngineLoop.Run(10);
			Assert.True(cell != null);
			EngineLoop.Run(6);
			Assert.True(cell == null);
		}

		[Fact]
		public void FollowersKeepTheirDepthInFrontOfTheCamera()
		{
			Engine.NewWorld();
			GameUpdateDriver.Start();
			Camera cam = new GameObject("cam").AddComponent<Camera>();
			cam.transform.position = new Vector3(1, 2, -20);
			FogFollowCamera fog = new GameObject("fog").AddComponent<FogFollowCamera>();
			LineSegmentController lines = new GameObject("lines").AddComponent<LineSegmentController>();
			WorldMapBattleController battle = new GameObject("battle").AddComponent<WorldMapBattleController>();
			fog.FollowCamera = lines.FollowCamera = battle.FollowCamera = cam;
			fog.transform.position = new Vector3(5, 6, 0);
			EngineLoop.Frame();
			// With the camera at z -20, fog keeps its own x and y and moves to z -10, lines to z
			// -15 and the battle layer to z -10.
			Assert.Equal(new Vector3(5, 6, -10), fog.transform.position);
			Assert.Equal(-15, lines.transform.position.z);
			Assert.Equal(-10, battle.transform.position.z);
		}

		[Fact]
		public void RouteMarkersShrinkOneByOneThenThePathGoes()
		{
			Engine.NewWorld();
			GameObject path = new GameObject("path");
			new GameObject("dian1").transform.parent = path.transform;
			new GameObject("dian2").transform.parent = path.transform;
			path.AddComponent<JingjidiPathCtrl>().PlayHide();
			// One marker starts shrinking every 0.5 s, from 0.15 to 0.01 over 1 s, then goes.
			EngineLoop.Run(30);
			Transform first = path.transform.Find("dian1"), second = path.transform.Find("dian2");
			Assert.InRange(first.localScale.x, 0.01f, 0.15f);
			Assert.Equal(1, second.localScale.x);
			EngineLoop.Run(25);
			Assert.True(first == null);
			Assert.True(second != null && second.localScale.x < 0.15f);
			EngineLoop.Run(20);
			Assert.True(path == null);
		}

		[Fact]
		public void ResourceMapDragMovesTheCameraAgainstThePointerAndGlides()
		{
			Engine.NewWorld();
			// Resets the static input state so that pointer positions from other tests don't leak
			// in.
			Input.ResetAll();
			GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.transform.localPosition = new Vector3(0, 0, -10);
			GameObject map = new GameObject("ResourceMap");
			GameObject bg = new GameObject("BgQuad");
			bg.transform.parent = map.transform;
			map.AddComponent<ResourceMapController>();
			GameObject cloud = new GameObject("cloud", typeof(MeshRenderer));
			cloud.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
			cloud.AddComponent<ResouceMapCloudController>();
			EngineLoop.Frame();

			Input.mousePosition = new Vector3(100, 100, 0);
			bg.SendMessage("OnPress", true);
			Input.mousePosition = new Vector3(60, 100, 0);
			bg.SendMessage("OnDrag", new Vector2(-40, 0));
			// 40 px back at 1/30 s a frame times 0.25.
			Assert.Equal(1 / 3f, cam.transform.localPosition.x, 4);
			bg.SendMessage("OnPress", false);
			EngineLoop.Frame();
			// On release, the camera glides on by 0.3 in the next frame.
			Assert.Equal(1 / 3f + 0.3f, cam.transform.localPosition.x, 4);
			// The glide has stopped within 90 frames, and z stays at -10 throughout.
			EngineLoop.Run(90);
			float stop = cam.transform.localPosition.x;
			EngineLoop.Run(5);
			Assert.Equal(stop, cam.transform.localPosition.x);
			Assert.Equal(-10, cam.transform.localPosition.z);

			// This matches an offset of 0.2 falling by 0.2 per second over the 97 frames run here
			// (1 + 1 + 90 + 5 at 1/30 s).
			Assert.Equal(0.2f - 0.2f * 97 / 30, cloud.GetComponent<MeshRenderer>().material.mainTextureOffset.x, 4);
		}

		[Fact]
		public void LightmapSettingsAreRestoredThenTheComponentGoes()
		{
			Engine.NewWorld();
			GameObject go = new GameObject("rock", typeof(MeshRenderer));
			go.SetActive(false);
			// The component is added while inactive, so its lightmap values are set before it
			// first runs. After one frame the renderer has them and the component has removed
			// itself.
			MeshLightmapSetting setting = go.AddComponent<MeshLightmapSetting>();
			setting.lightmapIndex = 2;
			setting.lightmapScaleOffset = new Vector4(0.5f, 0.5f, 0.25f, 0);
			go.SetActive(true);
			EngineLoop.Frame();
			Assert.Equal(2, go.GetComponent<MeshRenderer>().lightmapIndex);
			Assert.Equal(new Vector4(0.5f, 0.5f, 0.25f, 0), go.GetComponent<MeshRenderer>().lightmapScaleOffset);
			Assert.True(go.GetComponent<MeshLightmapSetting>() == null);
		}
	}
}
