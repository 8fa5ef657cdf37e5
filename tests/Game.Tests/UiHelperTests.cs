/*
 * Tests NGUI helpers in worlds built from in-memory files: XUILocalize lookups and language
 * changes, ExtendButton state and press events under simulated mouse and touch input, the HUDTalk
 * display time, LocalData persistence, ShaderMotionControl driving SiegeWall material values,
 * TimeUtil formatting and RichLabel text widths. Each test builds its own scene and restores the
 * static state it changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameFrameWork;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UiHelperTests
	{
		/// <summary>
		/// The object stays inactive while its components are added and fileName and key are set,
		/// so enabling them sees a complete setup.
		/// </summary>
		private static UILabel LocalizedLabel(GameObject uiRoot, string key)
		{
			GameObject go = new GameObject(key);
			go.SetActive(false);
			go.transform.parent = uiRoot.transform;
			UILabel label = go.AddComponent<UILabel>();
			XUILocalize localize = go.AddComponent<XUILocalize>();
			localize.fileName = "login";
			localize.key = key;
			go.SetActive(true);
			return label;
		}

		[Fact]
		public void XUILocalizeShowsTheTableTextAndFollowsALanguageChange()
		{
			GameObject uiRoot = TuiWorld.Make(new Dictionary<string, string>
			{
				{ "GameData/language_F/zh-CN/login.txt", "KEY,Chinese\nTitle,标题\nTitle Mobile,手机标题\nEmpty,\n" },
				{ "GameData/language_F/en/login.txt", "KEY,English\nTitle,Title\nTitle Mobile,Phone title\nEmpty,\n" },
			});
			XLocalizationManager.instance.ClearAllText();
			XLocalizationTextPath.ChangeLg("zh-CN");
			UILabel title = LocalizedLabel(uiRoot, "Title");
			UILabel empty = LocalizedLabel(uiRoot, "Empty");
			EngineLoop.Frame();
			// The " Mobile" row wins over the plain key; an empty cell is shown as missing.
			Assert.Equal("手机标题", title.text);
			Assert.Equal("missing!_login_Empty", empty.text);

			// Changing the language through the manager updates the label at once, without a
			// frame.
			XLocalizationManager.instance.ChangeLg("en");
			Assert.Equal("Phone title", title.text);
			Assert.Equal("Phone title", XLocalizationManager.instance.GetValue("login", "Title"));
			// A key that is not in the table comes back unchanged.
			Assert.Equal("NoSuchKey", XLocalizationManager.instance.GetValue("login", "NoSuchKey"));
			// The language is process-wide, so it is set back to zh-CN.
			XLocalizationTextPath.ChangeLg("zh-CN");
		}

		[Fact]
		public void XUILocalizeShowsTheNewKeyAfterAFixedReplacementString()
		{
			GameObject uiRoot = TuiWorld.Make(new Dictionary<string, string>
			{
				{ "GameData/language_F/zh-CN/login.txt", "KEY,Chinese\nTitle,标题\nServer,服务器\n" },
				{ "GameData/language_F/zh-CN/tips.txt", "KEY,Chinese\nWait,请稍候\n" },
			});
			XLocalizationManager.instance.ClearAllText();
			XLocalizationTextPath.ChangeLg("zh-CN");
			UILabel label = LocalizedLabel(uiRoot, "Title");
			EngineLoop.Frame();
			XUILocalize localize = label.GetComponent<XUILocalize>();

			// A fixed string replaces the looked-up text until Text is called with a key.
			localize.ReplaceTextString("Lv 3");
			Assert.Equal("Lv 3", label.text);
			localize.Text("Server");
			Assert.Equal("服务器", label.text);
			localize.ReplaceTextString("Lv 4");
			// The two-argument form reads from another table file, here tips.
			localize.Text("tips", "Wait");
			Assert.Equal("请稍候", label.text);
		}

		[Fact]
		public void ExtendButtonEnableAndColourChangeWhatTheButtonShowsAndEachPressIsOneClick()
		{
			GameObject uiRoot = TuiWorld.Make(new Dictionary<string, string>());
			// The UICamera is what turns the simulated mouse and touch input into presses on the
			// collider.
			GameObject cam = new GameObject("Camera");
			cam.transform.parent = uiRoot.transform;
			cam.AddComponent<Camera>();
			cam.AddComponent<UICamera>();
			GameObject go = new GameObject("Btn");
			go.transform.parent = uiRoot.transform;
			UISprite sprite = go.AddComponent<UISprite>();
			sprite.width = 100;
			sprite.height = 40;
			// The collider matches the sprite's 100 × 40 size, centred where the click lands.
			go.AddComponent<BoxCollider>().size = new Vector3(100, 40, 0);
			UIButton button = go.AddComponent<UIButton>();
			ExtendButton ext = go.AddComponent<ExtendButton>();
			ext.publicEventType = "buy";
			List<string> presses = new List<string>();
			// A static hook, so it is cleared at the end of the test.
			ExtendButton.onPublicPressEvent = (target, isPress, type) => presses.Add(target.name + " " + isPress + " " + type);
			int clicks = 0;
			UIEventListener.Get(go).onClick += g => clicks++;
			EngineLoop.Frame();

			// A press and a release, each seen for one frame only.
			Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
			Action click = () =>
			{
				Input.mousePosition = centre;
				Input.SetMouseButton(0, true);
				EngineLoop.Frame();
				Input.SetMouseButton(0, false);
				EngineLoop.Run(2);
			};
			// Disabled: the sprite turns black and presses raise no public event.
			ext.SetButtonEnable(false);
			Assert.Equal(Color.black, sprite.color);
			Assert.False(button.isEnabled);
			click();
			Assert.Empty(presses);

			ext.SetButtonEnable(true);
			Assert.Equal(Color.white, sprite.color);
			Assert.True(button.isEnabled);
			click();
			Assert.Equal(new[] { "Btn True buy", "Btn False buy" }, presses);
			Input.SetTouches(new Touch { phase = TouchPhase.Began, position = centre });
			EngineLoop.Run(2);
			Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = centre });
			EngineLoop.Run(2);
			// The touch adds its own press and release: two from the mouse plus two from the
			// touch.
			Assert.Equal(4, presses.Count);
			// One click from the mouse and one from the touch.
			Assert.Equal(2, clicks);
			ext.SetColor(Color.red);
			Assert.Equal(Color.red, sprite.color);
			ExtendButton.onPublicPressEvent = null;
		}

		[Fact]
		public void HUDTalkShowsItsMessageFor500FramesAndARepeatRestartsTheCount()
		{
			Engine.NewWorld();
			GameObject go = new GameObject("Talk");
			UILabel label = go.AddComponent<UILabel>();
			RichLabel rich = go.AddComponent<RichLabel>();
			HUDTalk talk = go.AddComponent<HUDTalk>();
			talk.richLabel = rich;
			// HUDTalk hides its object as soon as it is added.
			Assert.False(go.activeSelf);

			// The [#BR] marker becomes a line break.
			talk.ShowTalk("Hello[#BR]there");
			EngineLoop.Run(300);
			Assert.True(go.activeSelf);
			Assert.Equal("Hello\nthere", label.text);
			// Repeating after 300 frames restarts the count; otherwise the talk would have hidden
			// 200 frames later.
			talk.ShowTalk("Again");
			EngineLoop.Run(500);
			Assert.True(go.activeSelf);
			Assert.Equal("Again", label.text);
			EngineLoop.Frame();
			Assert.False(go.activeSelf);
		}

		[Fact]
		public void LocalDataKeepsValuesForANewInstanceOverTheSameFolder()
		{
			Engine.NewWorld();
			LocalData.instance().InitData();
			LocalData.data["LocalLanguageKey"] = "en";
			LocalData.data["GameSettingKey"] = new Hashtable { { "soundEffect_", 3 } };
			LocalData.data["Gone"] = "x";
			// Assigning null removes the key.
			LocalData.data["Gone"] = null;

			LocalData again = new LocalData();
			Assert.Equal("en", again["LocalLanguageKey"]);
			// The number comes back as a double: 3 is read back as 3.0.
			Assert.Equal(3.0, (double)((Hashtable)again.GetData("GameSettingKey"))["soundEffect_"]);
			Assert.Null(again["Gone"]);
		}

		[Fact]
		public void SiegeWallAnimatesItsShaderPropertyOverFrames()
		{
			Engine.NewWorld();
			GameObject go = new GameObject("Wall");
			Material shared = new Material(Shader.Find("Siege/Wall"));
			shared.SetFloat("_Alpha", 0.2f);
			MeshRenderer render = go.AddComponent<MeshRenderer>();
			render.sharedMaterial = shared;
			ShaderMotionControl motion = go.AddComponent<ShaderMotionControl>();
			go.AddComponent<SiegeWallBehavior>();
			EngineLoop.Frame();

			// From the wall's current value, read through onGetProtertyValue, to 1 in half a second.
			float start = Time.time;
			motion.DoMotion("_Alpha", 1f, 0.5f);
			motion.DoMotion("_Color", Color.black, Color.white, 0.5f);
			EngineLoop.Run(6);
			// The fraction of the half-second that has passed, checked to lie well inside the
			// motion.
			float t = (Time.time - start) / 0.5f;
			Assert.InRange(t, 0.1f, 0.9f);
			Assert.Equal(Mathf.Lerp(0.2f, 1f, t), render.material.GetFloat("_Alpha"), 4);
			Assert.Equal(Color.Lerp(Color.black, Color.white, t), render.material.GetColor("_Color"));
			EngineLoop.Run(15);
			Assert.Equal(1f, render.material.GetFloat("_Alpha"));
			Assert.Equal(Color.white, render.material.GetColor("_Color"));
			// Only the renderer's own material changes; the shared one keeps 0.2.
			Assert.Equal(0.2f, shared.GetFloat("_Alpha"));
		}

		[Fact]
		public void TimeUtilFormatsFixedInputs()
		{
			Engine.NewWorld();
			// 3725 s is 1 h 2 min 5 s.
			Assert.Equal("01:02:05", TimeUtil.TimeToHHMMSS(3725, null));
			// 90061 s is 25 h 1 min 1 s; the hours are not wrapped into days here.
			Assert.Equal("25-01-01", TimeUtil.TimeToHHMMSS(90061, "-"));
			Assert.Equal("02:05", TimeUtil.TimeToMMSS(125, ""));
			// The same 90061 s split as 1 day, 01:01:01.
			Assert.Equal("01:01:01:01", TimeUtil.TimeToDDHHMMSS(90061, ":"));
			Assert.Equal("1d 01:01:01", TimeUtil.TimeToDHMS(90061));
			Assert.Equal("00:00:59", TimeUtil.TimeToDHMS(59));
			// 86401000 ms is one day and one second after the epoch.
			Assert.Equal("1970-01-02 00:00:01", TimeUtil.TimeToYMDHMS(86401000, true));
			Assert.Equal(86401, TimeUtil.CurTimeSeconds(new DateTime(1970, 1, 2, 0, 0, 1, DateTimeKind.Utc)));
			// Today's 08:30:00 on the server clock, in epoch ms.
			ServerTimeManager.instance.UpdateTime(86400000 * 3 + 5000);
			Assert.Equal(86400000L * 3 + 30600000, TimeUtil.CreatUtcServerTime(8, 30, 0));
			Assert.Equal(new DateTime(1970, 1, 4, 0, 0, 5, DateTimeKind.Utc), TimeUtil.CreatUtcServerTime(86400000L * 3 + 5000));
		}

		[Fact]
		public void RichLabelMeasuresEachTextWithItsOwnSize()
		{
			Engine.NewWorld();
			new GameObject("UI Root");
			int small = RichLabelManager.intance.GetTextWidth("width", 10, null);
			int big = RichLabelManager.intance.GetTextWidth("width", 40, null);
			// At four times the size, the text is expected to measure more than three times as
			// wide.
			Assert.True(big > small * 3, small + " / " + big);
		}
	}
}
