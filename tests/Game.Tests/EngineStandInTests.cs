using System;
using System.Collections.Generic;
using GameFrameWork;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The jobs that need the engine's render step, Animator states, one-frame input and Java objects.</summary>
	public class EngineStandInTests : IDisposable
	{
		public void Dispose()
		{
			WinsManager.instance.KillAllWin();
			AssetManager.DestroyAll();
		}

		[Fact]
		public void FullScreenWindowsCaptureTheirBackdropAtRenderAndDropItOnClose()
		{
			string[] wins = { "UI/Test/WinA.prefab", "UI/Test/WinB.prefab" };
			Dictionary<string, string> assets = new Dictionary<string, string>();
			foreach (string win in wins)
			{
				assets[win] = "{\"components\":[{\"type\":\"Windows\"},{\"type\":\"ShowScreenshotBG\"}]}";
			}
			TuiWorld.Make(assets);
			List<string> events = TuiWorld.RecordWindowEvents();
			ScreenshotsToRT shots = new GameObject("Camera", typeof(Camera)).AddComponent<ScreenshotsToRT>();
			shots.BlurMaterial = new Material(Shader.Find("Unlit/Texture"));
			shots.OutputRT = new RenderTexture(128, 256, 0);
			List<int> counts = new List<int>();
			Action<string, string> step = (done, win) =>
			{
				Assert.True(EngineLoop.RunUntil(() => events.Contains(done + " " + win)));
				counts.Add(shots.ShowCount);
			};
			foreach (string win in wins)
			{
				WinsManager.instance.OpenWin(win, LayerManager.instance.UI);
				step("WINDOW_OPEN", win);
			}
			WinsManager.instance.CloseWin(wins[1], false, null);
			step("WINDOW_CLOSE", wins[1]);
			WinsManager.instance.CloseWin(wins[0], false, null);
			step("WINDOW_CLOSE", wins[0]);
			Assert.Equal(new[] { 1, 2, 1, 0 }, counts);
		}

		[Fact]
		public void FogCamerasHandTheirFrameToTheFogMaterial()
		{
			Engine.NewWorld();
			GameObject cam = new GameObject("FogCamera", typeof(Camera));
			FogCameraController fog = cam.AddComponent<FogCameraController>();
			ResourceMapFogCameraController resourceFog = cam.AddComponent<ResourceMapFogCameraController>();
			fog.material = new Material(Shader.Find("Unlit/Texture"));
			resourceFog.material = new Material(Shader.Find("Unlit/Texture"));
			EngineLoop.Frame();
			Assert.Equal(Screen.width, fog.material.GetTexture("_MainTex").width);
			Assert.Equal(Screen.height, resourceFog.material.GetTexture("_MainTex").height);
		}

		[Fact]
		public void AndroidBridgesGiveTheirFallbacksWithNoDevice()
		{
			Engine.NewWorld();
			GameObject go = new GameObject("Platform");
			AndroidBright bright = go.AddComponent<AndroidBright>();
			Assert.Equal(new float[] { -1 }, bright.getMemoryThreshold());
			Assert.Equal(new[] { -1, -1 }, bright.getPSSMemory());
			// The visible frame has no height, so the keyboard is the screen's height plus the text view's 10.
			Assert.Equal(PlatformManager.instance.screenHeight + 10, go.AddComponent<KeyboardTest>().AndroidGetKeyboardHeight());
		}
	}
}
