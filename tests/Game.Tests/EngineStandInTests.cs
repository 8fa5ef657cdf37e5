/*
 * Drives components that rely on the engine's render step, Animator states and Android bridges,
 * using EngineLoop frames. It covers: screenshot backdrops counted while full-screen windows open
 * and close, fog cameras filling their material texture, Android fallbacks with no device, an
 * Animator soldier switching between run and stand, AnimatorPlayControl's trigger, and an
 * animation event relayed to a unit's listeners. Dispose kills all windows and destroys loaded
 * assets so none carry into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
				// Each test window is a prefab with a Windows component and a ShowScreenshotBG
				// component, so opening it is expected to change the camera's ShowCount.
				assets[win] = "{\"components\":[{\"type\":\"Windows\"},{\"type\":\"ShowScreenshotBG\"}]}";
			}
			TuiWorld.Make(assets);
			List<string> events = TuiWorld.RecordWindowEvents();
			ScreenshotsToRT shots = new GameObject("Camera", typeof(Camera)).AddComponent<ScreenshotsToRT>();
			shots.BlurMaterial = new Material(Shader.Find("Unlit/Texture"));
			shots.OutputRT = new RenderTexture(128, 256, 0);
			List<int> counts = new List<int>();
			// step blocks until the recorded event list holds "done win" (for example "WINDOW_OPEN
			// UI/Test/WinA.prefab"), then records ShowCount at that moment; if the event never
			// arrives, the assertion fails.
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
			// The windows close in the reverse order of opening, so the second window's backdrop
			// is dropped first.
			WinsManager.instance.CloseWin(wins[1], false, null);
			step("WINDOW_CLOSE", wins[1]);
			WinsManager.instance.CloseWin(wins[0], false, null);
			step("WINDOW_CLOSE", wins[0]);
			// Opening A gives 1 and opening B gives 2, then closing B drops to 1 and closing A to
			// 0, so each open full-screen window holds exactly one backdrop.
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
			// A single frame must be enough for both controllers to give their material a _MainTex
			// at the screen's size; the test checks width for one and height for the other.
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
			// With no device present, both memory queries return -1 placeholders instead of
			// throwing.
			Assert.Equal(new float[] { -1 }, bright.getMemoryThreshold());
			Assert.Equal(new[] { -1, -1 }, bright.getPSSMemory());
			// The visible frame has no height, so the keyboard is the screen's height plus the text view's 10.
			Assert.Equal(PlatformManager.instance.screenHeight + 10, go.AddComponent<KeyboardTest>().AndroidGetKeyboardHeight());
		}

		[Fact]
		public void AnimatorSoldierOnTheMarchPlaysRunAtItsRunSpeed()
		{
			SiegeTests.NewBattle();
			SiegeNormalTroop troop = new GameObject("troop").AddComponent<SiegeNormalTroop>();
			troop.Init(Vector3.zero, true, 20);
			// Slow (0.02 a step), so that the soldier's worker thread, which runs queued steps in bursts, takes many frames to arrive.
			troop.normalMoveSpeed = 10;
			troop.maxMoveSpeed = 20;
			GameObject go = new GameObject("knight");
			SiegeCompatibleAnimatorBehavior knight = go.AddComponent<SiegeCompatibleAnimatorBehavior>();
			Animator anim = SiegeTests.NewAnimator(go);
			knight._anims = new[] { anim };
			troop.armyList.Add(knight);
			knight.InitTroop(troop, Vector3.zero);
			bool arrived = false;
			// The callback sets arrived once every soldier in the troop has reached the point 2
			// units along z.
			troop.MoveToAndAllEndCallBack(new Vector3(0, 0, 2), p => arrived = true, null);
			// A positive runMotionSpeed within the 5 limit shows the march has begun, and the clip
			// playing at that point must already be run.
			Assert.True(EngineLoop.RunUntil(() => anim.GetFloat("runMotionSpeed") > 0, 5));
			Assert.Equal("run", anim.GetCurrentAnimatorClipInfo(0)[0].clip.name);
			Assert.True(EngineLoop.RunUntil(() => arrived, 20));
			// Two extra frames after arrival give the Animator time to leave run before the stand
			// clip is checked.
			EngineLoop.Run(2);
			Assert.Equal("stand", anim.GetCurrentAnimatorClipInfo(0)[0].clip.name);
		}

		[Fact]
		public void AnimatorPlayControlTriggersTheStateOfItsPlayTypeOncePerPlay()
		{
			Engine.NewWorld();
			// The prefab's Animator has three states whose "when" conditions read isPlay and
			// playType. AnimatorPlayControl starts playing on its own and refers to the Animator
			// on the same object.
			File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "Effect.prefab"), @"{ ""name"": ""Effect"", ""components"": [
				{ ""type"": ""Animator"", ""fields"": { ""_controller"": { ""states"": [ { ""clip"": { ""name"": ""idle"" } },
					{ ""clip"": { ""name"": ""play"" }, ""when"": ""isPlay && playType == 0"" }, { ""clip"": { ""name"": ""play2"" }, ""when"": ""isPlay && playType == 2"" } ] } } },
				{ ""type"": ""AnimatorPlayControl"", ""fields"": { ""isStartPlay"": true, ""animator"": { ""$ref"": """", ""$type"": ""Animator"" } } } ] }");
			AnimatorPlayControl control = GameObject.Instantiate(Resources.Load<GameObject>("Effect")).GetComponent<AnimatorPlayControl>();
			Func<string> playing = () => control.animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
			// Right after instantiation no frame has run yet, so the Animator still shows idle.
			Assert.Equal("idle", playing());
			EngineLoop.Frame();
			Assert.Equal("play", playing());
			// Play(2) sets playType to 2 and fires isPlay again, so the next frame selects play2.
			control.Play(2);
			EngineLoop.Frame();
			Assert.Equal("play2", playing());
			// The trigger was spent: the play type alone changes nothing.
			control.animator.SetInteger("playType", 0);
			EngineLoop.Frame();
			Assert.Equal("play2", playing());
		}

		[Fact]
		public void ClipEventReachesTheUnitsListenersWhenTheAttackPassesIt()
		{
			SiegeTests.NewBattle();
			GameObject unit = new GameObject("unit"), model = new GameObject("model");
			model.transform.parent = unit.transform;
			model.AddComponent<SiegeAnimatorEventTriger>().trigerObj = unit;
			Animator anim = SiegeTests.NewAnimator(model);
			// The attack clip gets one event 0.5 s into it, calling OnAnimEvent with "shoot".
			// SiegeAnimatorEventTriger on the model forwards it to the unit named in trigerObj.
			anim.runtimeAnimatorController.states[(int)SiegeMotionType.attack].clip.events = new[] { new AnimationEvent { time = 0.5f, functionName = "OnAnimEvent", stringParameter = "shoot" } };
			List<float> shots = new List<float>();
			// Passing unit as the owner means only events sent for this unit are recorded, each
			// with the game time when it arrived.
			EventData listen = EventManager.instance.AddHandler("SiegeEventType_shoot", (self, type, args) => shots.Add(Time.time), unit);
			try
			{
				anim.SetInteger("curMotion", (int)SiegeMotionType.attack);
				EngineLoop.Run(30);
				Assert.Single(shots);
				// Single shows the event fired once in 30 frames. The range allows the frame that
				// passes 0.5 s of clip time to end up to 0.05 s late.
				Assert.InRange(shots[0], 0.5f, 0.55f);
			}
			finally
			{
				// The handler is removed in finally so a failed assertion does not leave it on the
				// shared EventManager.
				EventManager.instance.DelHandler("SiegeEventType_shoot", listen);
			}
		}
	}
}
