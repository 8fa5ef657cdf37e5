using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using GameFrameWork;
using SLua;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LuaTests
	{
		// The Lua data table that GameGlobalData loads (LuaScript/Datas/GameLuaGlobalData.lua).
		const string GlobalData = @"
return {
	CityData = {
		lv = 3,
		walls = { hp = 120 },
		Grow = function(self, a, b) self.lv = self.lv + a + (b or 0) return self.lv end,
	},
	Probe = {
		Same = function(self, a, b) return rawequal(a, b) end,
		Echo = function(self, a) return a end,
	},
}";

		// A fresh world whose published script bundle holds the given scripts (paths under LuaScript/), with the
		// manifest loaded as GameStart loads it, then Lua started through LuaManager.InitLua.
		static void StartLua(params (string path, string text)[] scripts)
		{
			Engine.NewWorld();
			StreamingFileUtil.InitStreamPath();
			PersistentFileUtil.InitPersistentPath();
			EventManager.instance.Init();
			string dir = PersistentFileUtil.GetPersistentFilePath(PathData.URL_UNCOMPRESS_ASSET);
			Zip(dir + "/" + PathData.MAIN_FEAST_NAME, ("assetbundlemanifest", "{\"bundles\":{\"luascript_h.assetbundles\":{\"hash\":\"00\",\"dependencies\":[]}}}"));
			List<(string, string)> entries = new List<(string, string)>();
			foreach ((string path, string text) in scripts.Append(("Datas/GameLuaGlobalData.lua", GlobalData)))
			{
				LuaState.cacheLuaBytes.Remove("LuaScript/" + path);
				entries.Add((("assets/resourcesdata/luascript/" + path.Replace(".lua", ".bytes")).ToLowerInvariant(), text));
			}
			Zip(dir + "/luascript.assetbundles", entries.ToArray());
			GameVersion.instance.InitCurVersionVO("{\"abList\":[{\"pathName\":\"Assets/ResourcesData/LuaScript\",\"guidName\":\"luascript.assetbundles\",\"abHash\":\"h\"}],\"notABList\":[]}");
			AssetManager.LoadAllManifest(m => Assert.NotNull(m));
			LuaManager.InitLua(null);
		}

		static void Zip(string file, params (string name, string text)[] entries)
		{
			using (ZipArchive z = ZipFile.Open(file, ZipArchiveMode.Create))
			{
				foreach ((string name, string text) in entries)
				{
					using (StreamWriter w = new StreamWriter(z.CreateEntry(name).Open()))
					{
						w.Write(text);
					}
				}
			}
		}

		static object Run(string path)
		{
			return LuaManager.luaSvr.start("LuaScript/" + path);
		}

		[Fact]
		public void InitLuaRegistersBothListsAndAScriptFromTheBundleCallsProjectClasses()
		{
			StartLua(("Main.lua", @"
local M = {}
M.go = UnityEngine.GameObject('made in lua')
M.sum = FormulaRule.instance:formulaByString('1+2*3')
GameFrameWork.EventManager.instance:SendEvent('tlua.hello', nil, M.go, 7, 'seven')
return M"));
			object[] received = null;
			EventManager.instance.AddHandler("tlua.hello", (self, type, args) => received = args);
			bool done = false;
			// InitLua again, as a restart does, with its completion callback.
			LuaManager.InitLua(() => done = !LuaManager.isInitLua && LuaManager.initLuaProgress == 100);
			Assert.True(done);
			LuaTable main = Run("Main.lua") as LuaTable;
			Assert.NotNull(main);
			// FormulaRule has a present binder (BindCustom); GameObject comes from BindUnity, EventManager from reflection.
			Assert.Equal(7.0, main["sum"]);
			Assert.NotNull(received);
			Assert.Same(GameObject.Find("made in lua"), received[0]);
			Assert.Same(main["go"], received[0]);
			Assert.Equal(new object[] { 7.0, "seven" }, received[1..]);
		}

		[Fact]
		public void GameGlobalDataReadsAndCallsTheLuaDataTableFromCSharpAndFromLua()
		{
			StartLua(("Grow.lua", "return GameGlobalData.instance:callLuaFun('CityData', 'Grow', 10, 20)"));
			GameGlobalData data = GameGlobalData.instance;
			Assert.Null(data.getLuaData("CityData.lv"));
			data.initLuaData();
			Assert.Equal(120.0, data.getLuaData("CityData.walls.hp"));
			Assert.Null(data.getLuaData("CityData.nothing.hp"));
			// The table is passed as self, then the arguments.
			Assert.Equal(5.0, data.callLuaFun("CityData", "Grow", 2));
			// From Lua the binder picks callLuaFun's overload by the argument count: both arguments arrive.
			Assert.Equal(35.0, Run("Grow.lua"));
			Assert.Equal(35.0, data.getLuaData("CityData.lv"));
		}

		[Fact]
		public void ACSharpExceptionReachesTheLuaCallerAsAnErrorThatPcallCatches()
		{
			StartLua(("Throw.lua", @"
local f = FormulaRule.instance
local ok1, e1 = pcall(f.formulaByString, f, '2*(')
local ok2, e2 = pcall(function() GameFrameWork.EventManager.instance:SendEvent('tlua.throw') end)
return ok1, e1, ok2, e2, f:formulaByString('2*3')"));
			EventManager.instance.AddHandler("tlua.throw", (self, type, args) => throw new InvalidOperationException("thrown in C#"));
			object[] r = (object[])Run("Throw.lua");
			// A present binder's catch, and a reflected call's TargetInvocationException, both give the C# message.
			Assert.Equal(false, r[0]);
			Assert.Contains("公式格式错误", (string)r[1]);
			Assert.Equal(false, r[2]);
			Assert.EndsWith("thrown in C#", (string)r[3]);
			// The state goes on working after the errors.
			Assert.Equal(6.0, r[4]);
		}

		[Fact]
		public void ALuaFunctionHandlesCSharpEventsAndItsErrorStaysInLua()
		{
			StartLua(("Listen.lua", @"
local M = { got = {} }
local em = GameFrameWork.EventManager.instance
function M.onHit(pSelf, evt, args) M.got[#M.got + 1] = evt .. ' ' .. #args .. ' ' .. tostring(args[0]) end
M.data = em:AddHandler('tlua.hit', M.onHit)
M.registered = em:IsRegister('tlua.hit', M.onHit)
em:AddHandler('tlua.bad', function() error('lua handler failed') end)
em:SendEvent('tlua.bad')
M.after = true
function M.Stop() em:DelHandler('tlua.hit', M.data) end
return M"));
			List<string> errors = new List<string>();
			Application.LogCallback onLog = (msg, stack, type) => errors.Add(msg);
			Application.logMessageReceived += onLog;
			LuaTable m;
			try
			{
				m = (LuaTable)Run("Listen.lua");
			}
			finally
			{
				Application.logMessageReceived -= onLog;
			}
			// The same Lua function gives the same delegate, so IsRegister finds it.
			Assert.Equal(true, m["registered"]);
			// A Lua error inside a handler that C# called is logged there, and the script calling C# goes on.
			Assert.Equal(true, m["after"]);
			Assert.Contains(errors, e => e.Contains("lua handler failed"));
			EventManager.instance.SendEvent("tlua.hit", null, 5, "x");
			((LuaFunction)m["Stop"]).call();
			EventManager.instance.SendEvent("tlua.hit", null, 6);
			LuaTable got = (LuaTable)m["got"];
			Assert.Equal(1, got.length());
			Assert.Equal("tlua.hit 2 5", got[1]);
		}

		[Fact]
		public void ObjectsKeepTheirIdentityAcrossTheBoundary()
		{
			StartLua(("Same.lua", @"
local t = {}
local em = GameFrameWork.EventManager.instance
return rawequal(GameGlobalData.instance:callLuaFun('Probe', 'Echo', t), t), rawequal(em, GameFrameWork.EventManager.instance)"));
			GameGlobalData.instance.initLuaData();
			GameObject go = new GameObject("probe");
			Assert.Equal(true, GameGlobalData.instance.callLuaFun("Probe", "Same", go, go));
			Assert.Same(go, GameGlobalData.instance.callLuaFun("Probe", "Echo", go));
			// A Lua table through C# and back, and a C# object pushed twice, stay the same Lua value.
			Assert.Equal(new object[] { true, true }, Run("Same.lua"));
		}

		[Fact]
		public void APresentBinderReachesInheritedMembersAndTakesALuaFunctionAsItsDelegate()
		{
			StartLua(("Button.lua", @"
local M = {}
local b = UnityEngine.GameObject('shop button'):AddComponent(ExtendButton)
b.publicEventType = 'shop'
ExtendButton.onPublicPressEvent = function(go, isPress, kind) M.press = go.name .. ' ' .. tostring(isPress) .. ' ' .. kind end
M.name = b.gameObject.name
return M"));
			LuaTable m = (LuaTable)Run("Button.lua");
			// ExtendButton's binder names BaseUI (reflected) as parent; gameObject comes from Component (BindUnity).
			Assert.Equal("shop button", m["name"]);
			GameObject.Find("shop button").SendMessage("OnPress", true);
			Assert.Equal("shop button true shop", m["press"]);
			ExtendButton.onPublicPressEvent = null;
		}

		[Fact]
		public void NumbersAreTruncatedForIntegersAndOverloadsFollowTheArguments()
		{
			StartLua(("Numbers.lua", @"
local T = GameFrameWork.TimeUtil
local list = System.Collections.Generic.List_1_int()
list:Add(-2.9)
return T.TimeToMMSS(125.9, ':'), T.CreatUtcServerTime(1.9, 2.9, 3.9) - T.CreatUtcServerTime(0, 0, 0), T.CreatUtcServerTime(86400000).Day,
	list[0], UnityEngine.Mathf.Max(1, 2.5), math.type(UnityEngine.Mathf.Max(1, 2))"));
			object[] r = (object[])Run("Numbers.lua");
			// The present TimeUtil binder: long and int arguments truncated; one argument picks the DateTime overload.
			Assert.Equal("02:05", r[0]);
			Assert.Equal(3723000.0, r[1]);
			Assert.Equal(2.0, r[2]);
			// Reflected members: an int parameter truncates towards zero; a fraction picks the float overload, integers the int one.
			Assert.Equal(-2.0, r[3]);
			Assert.Equal(2.5, r[4]);
			Assert.Equal("integer", r[5]);
		}

		[Fact]
		public void OnResponseFromLuaGivesItsParseErrorFlag()
		{
			StartLua(("Feed.lua", "return function(s) return GameFrameWork.SocketConnection.instance:OnResponse(s) end"));
			LuaFunction feed = (LuaFunction)Run("Feed.lua");
			// Twelve bytes without a frame marker are a parse error.
			Assert.Equal(true, feed.call(new GameFrameWork.MelneVel.SocketStream { srcBuf = new byte[4096], position = 12 }));
		}

		[Fact]
		public void FormulaRuleAsksALuaFunctionForItsVariables()
		{
			StartLua(("Formula.lua", @"
local vars = { atk = 12, lv = 3 }
FormulaRule.instance:init(function(name) return vars[name] end)
return FormulaRule.instance:formulaByString('atk*2+lv^2'), vars"));
			object[] r = (object[])Run("Formula.lua");
			Assert.Equal(33.0, r[0]);
			// init keeps the function: C# evaluates later, with the values Lua holds then.
			((LuaTable)r[1])["lv"] = 4;
			Assert.Equal(28.0, FormulaRule.instance.formulaByString("atk*2+lv"));
		}

		[Fact]
		public void DestoryLuaThenInitLuaStartsClean()
		{
			StartLua(("Count.lua", "COUNT = (COUNT or 0) + 1 return COUNT"));
			Assert.Equal(1.0, Run("Count.lua"));
			Assert.Equal(2.0, Run("Count.lua"));
			GameGlobalData.instance.initLuaData();
			LuaFunction old = (LuaFunction)((LuaTable)GameGlobalData.instance.getLuaData("CityData"))["Grow"];
			LuaManager.DestoryLua();
			Assert.Null(LuaManager.luaSvr);
			Assert.Null(LuaManager.CreatLuaTable());
			Assert.Null(GameGlobalData.instance.getLuaData("CityData"));
			// A handle kept from the old state fails in C# instead of touching a closed VM.
			Assert.Throws<ObjectDisposedException>(() => old.call());
			LuaManager.InitLua(null);
			Assert.Equal(1.0, Run("Count.lua"));
			Assert.Equal(true, LuaManager.luaSvr.luaState.doString("return GameFrameWork.EventManager.instance ~= nil and FormulaRule.instance ~= nil"));
		}

		[Fact]
		public void JsonRoundTripsANestedDocumentBeforeLuaAndFromLuaTables()
		{
			LuaManager.DestoryLua();
			string doc = "{\"name\":\"城 \\\"A\\\"\",\"lv\":3,\"pos\":{\"x\":1.5,\"y\":-2e2},\"tags\":[\"a\",true,null,[1,{\"k\":false}]],\"big\":12345678901}";
			Hashtable first = (Hashtable)LuaManager.GetJsonData(doc);
			Assert.Equal(3.0, first["lv"]);
			Assert.Equal(-200.0, ((Hashtable)first["pos"])["y"]);
			ArrayList tags = (ArrayList)first["tags"];
			Assert.Null(tags[2]);
			Assert.Equal(false, ((Hashtable)((ArrayList)tags[3])[1])["k"]);
			Hashtable second = (Hashtable)LuaManager.GetJsonData(LuaManager.ObjectToJsonString(first));
			Assert.Equal<object>(first, second);
			Assert.Equal("城 \"A\"", second["name"]);
			Assert.Equal(12345678901.0, second["big"]);
			Assert.Null(LuaManager.GetJsonData("{\"a\":"));
			// A Lua table with keys 1..n becomes an array, any other an object.
			StartLua(("Json.lua", "return GameFrameWork.LuaManager.ObjectToJsonString({ lv = 3, items = { 1, 2.5, 'x' } })"));
			Hashtable fromLua = (Hashtable)LuaManager.GetJsonData((string)Run("Json.lua"));
			Assert.Equal(3.0, fromLua["lv"]);
			Assert.Equal(new ArrayList { 1.0, 2.5, "x" }, fromLua["items"]);
		}

		[Fact]
		public void LocalizedPlaceholdersTakeTheLuaValues()
		{
			StartLua(("Args.lua", "return { { '12' }, { 'Lv' } }"));
			LuaTable args = (LuaTable)Run("Args.lua");
			List<string> texts = new List<string>();
			XLocalizationManager.instance.ReplaceTextByArr(new object[] { args[1], args[2] }, texts, new List<LocationParmVO>());
			Assert.Equal(new[] { "12", "Lv" }, texts);
		}
	}
}
