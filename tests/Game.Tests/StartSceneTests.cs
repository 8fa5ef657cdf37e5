using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameFrameWork;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start scene that the player builds and the data it ships, from the player's start.</summary>
	public class StartSceneTests
	{
		// The player's start on its own data, in a new persistent folder, up to Lua's login state
		static void Boot()
		{
			EventManager.instance.Init();
			EngineLoop.systemLanguage = SystemLanguage.English;
			Player.Start(Path.Combine(AppContext.BaseDirectory, "Data"), Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N")));
			Assert.True(EngineLoop.RunUntil(() => (GameGlobalData.instance.getLuaData("LoginData.loginState") as double?) == 1.0, 60));
		}

		[Fact]
		public void AfterARestartNoRestartOverlayIsActive()
		{
			Boot();
			GameManager.instance.RestartGame();
			// The reloaded scene's copy of ResetGameObject_System sits beside the kept one
			Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "ResetGameObject_System") == 2));
			Assert.True(EngineLoop.RunUntil(() => (GameGlobalData.instance.getLuaData("LoginData.loginState") as double?) == 1.0, 60));
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "ChildGameObject" || t.name == "ResetGameObject_System_Camera");
		}

		[Fact]
		public void AFullScreenWindowsBackdropIsCapturedIntoTheTextureScreenShotBGShows()
		{
			Boot();
			ScreenshotsToRT shots = GameObject.Find("UI Root/Camera").GetComponent<ScreenshotsToRT>();
			// A window on the full-screen UI layer: the camera captures its backdrop at the render of the frame it gets ready to open
			WinsManager.instance.OpenWin("UI/Test/FullScreen.prefab", LayerManager.instance.UI);
			EngineLoop.Frame();
			Assert.Equal(1, shots.ShowCount);
			Assert.Equal(1f, shots.BlurMaterial.GetFloat("_BlurSize"));
			RenderTexture shown = (RenderTexture)LayerManager.instance.SCREENSHOOT_TEXTURE.GetComponent<UITexture>().mainTexture;
			Assert.Same(shots.OutputRT, shown);
			Assert.Equal((128, 256), (shown.width, shown.height));
		}

		[Fact]
		public void FlyErrorCodeShowsTheShippedTextOfTheLanguage()
		{
			Boot();
			List<string> shown = new List<string>();
			Application.LogCallback log = (text, stack, type) =>
			{
				if (text.StartsWith("FlyWordManager.Show "))
				{
					shown.Add(text.Substring(20));
				}
			};
			Application.logMessageReceived += log;
			try
			{
				GameLuaCommand command = new GameLuaCommand(5);
				command.FlyErrorCode(-2);
				command.FlyErrorCodeByCustomMid(-10001, true, 1001);
				XLocalizationManager.instance.ChangeLg("zh-TW");
				command.FlyErrorCode(-2);
			}
			finally
			{
				Application.logMessageReceived -= log;
			}
			Assert.Equal(new[] { "Not enough resources.", "The target is out of reach.", "資源不足。" }, shown);
		}

		[Fact]
		public void WorldMapDataReturnsTheShippedTiles()
		{
			Boot();
			ArrayList config = WorldMapData.instance.LoadTileConfigData("Scenes/WorldMap/config/client_slg1.txt", "Scenes/WorldMap/config/tile_tex.json");
			Assert.Equal("1,2,1,2\n2,1,2,1\n1,1,2,2\n2,2,1,1\n", Encoding.UTF8.GetString((byte[])config[0]));
			Hashtable frames = (Hashtable)((Hashtable)config[1])["frames"];
			Assert.Equal(256.0, ((Hashtable)((Hashtable)frames["tile_2"])["frame"])["x"]);
		}
	}
}
