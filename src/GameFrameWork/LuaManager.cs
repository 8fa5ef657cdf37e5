/*
 * Creates and tears down the SLua virtual machine and keeps static handles into it. InitLua
 * disposes any old state, routes script loading to AssetManager, runs a small Lua chunk that gives
 * an array constructor and a JSON parser, then lets LuaSvr register bindings while reporting
 * progress. DestoryLua clears every handle before disposing the state, so later calls see null.
 * JSON conversion on the C# side uses System.Text.Json and needs no Lua.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using SLua;
using UnityEngine;

namespace GameFrameWork
{
	/// <summary>
	/// Lua虚拟机管理：创建/销毁LuaSvr、脚本加载、注册绑定，以及Lua更新函数与运行参数
	/// JSON解析（GetJsonData/ObjectToJsonString）是C#实现，Lua启动前也可以用
	/// </summary>
	public class LuaManager
	{
		public static LuaSvr luaSvr;
		//GameLuaMain.lua返回的主表
		public static LuaTable mainTable;

		//Lua更新函数（取自mainTable）
		public static LuaFunction mainUpdate;
		public static LuaFunction mainFixUpdate;
		public static LuaFunction addLuaUpdate;
		public static LuaFunction removeLuaUpdate;
		public static LuaFunction addLuaFixedUpdate;
		public static LuaFunction removeLuaFixedUpdate;

		public static bool isDebugDevelop = false;
		public static bool isShowLog = false;
		public static bool isGuid = true;
		public static bool isWorldNetwork = true;
		public static float startupTime = 0;

		//正在注册绑定 / 注册进度0..100
		public static bool isInitLua = false;
		public static int initLuaProgress = 0;

		//从后台回来：离开不到bgTimeout秒连接有效，超过maxBgTimeout秒按断线处理，之间看收到的包数是否达到socketResponseCount
		public static int socketResponseCount = 1;
		public static float bgTimeout = 10;
		public static float maxBgTimeout = 60;

		private static LuaFunction _newArray;
		private static LuaFunction _parseJson;

		//Lua工具：数组表（带SetContent）和JSON解析（Lua 5.4没有cjson）
		private const string LUA_TOOLS = @"
local Array = {}
Array.__index = Array
-- 把t的内容放进数组表本身
function Array.SetContent(self, t)
	for k, v in pairs(t) do self[k] = v end
end
local byte, sub, find, match, concat, tonumber, uchar = string.byte, string.sub, string.find, string.match, table.concat, tonumber, utf8.char
local esc = { b = '\b', f = '\f', n = '\n', r = '\r', t = '\t' }
local s, i
local function fail(m) error('json: ' .. m .. ' at ' .. i, 0) end
local function skip() i = find(s, '[^ \t\r\n]', i) or #s + 1 end
local function str()
	local parts, j = {}, i + 1
	while true do
		local k = find(s, '[\34\\]', j)
		if not k then fail('unterminated string') end
		parts[#parts + 1] = sub(s, j, k - 1)
		if byte(s, k) == 34 then
			i = k + 1
			return concat(parts)
		end
		local c = sub(s, k + 1, k + 1)
		j = k + 2
		if c == 'u' then
			local n = tonumber(sub(s, k + 2, k + 5), 16) or fail('bad \\u')
			j = k + 6
			if n >= 0xD800 and n < 0xDC00 and sub(s, j, j + 1) == '\\u' then
				local lo = tonumber(sub(s, j + 2, j + 5), 16)
				if lo and lo >= 0xDC00 and lo < 0xE000 then
					n = 0x10000 + (n - 0xD800) * 0x400 + lo - 0xDC00
					j = j + 6
				end
			end
			parts[#parts + 1] = uchar(n)
		else
			parts[#parts + 1] = esc[c] or c
		end
	end
end
local value
-- 对象或数组：close为结束符，item读一项
local function list(close, item)
	i = i + 1
	skip()
	if byte(s, i) == close then i = i + 1 return end
	while true do
		item()
		skip()
		local c = byte(s, i)
		i = i + 1
		if c == close then return end
		if c ~= 44 then fail('expected , or ' .. string.char(close)) end
	end
end
function value()
	skip()
	local c = byte(s, i)
	if c == 123 then
		local t = {}
		list(125, function()
			skip()
			if byte(s, i) ~= 34 then fail('expected key') end
			local k = str()
			skip()
			if byte(s, i) ~= 58 then fail('expected :') end
			i = i + 1
			t[k] = value()
		end)
		return t
	elseif c == 91 then
		local t, n = {}, 0
		list(93, function()
			n = n + 1
			t[n] = value()
		end)
		return t
	elseif c == 34 then
		return str()
	end
	local w = match(s, '^[%w%.%+%-]+', i)
	if w == 'true' then i = i + 4 return true end
	if w == 'false' then i = i + 5 return false end
	if w == 'null' then i = i + 4 return nil end
	local n = w and tonumber(w)
	if not n then fail('unexpected text') end
	i = i + #w
	return n
end
local function parse(text)
	s, i = text, 1
	local v = value()
	skip()
	if i <= #s then fail('trailing text') end
	return v
end
return { NewArray = function() return setmetatable({}, Array) end, ParseJson = parse }
";

		/// <summary>
		/// 创建Lua虚拟机并注册全部绑定（进度写入initLuaProgress），完成后回调
		/// </summary>
		public static void InitLua(Action onDone)
		{
			// Any earlier state is destroyed first, so a second InitLua starts from empty globals.
			DestoryLua();
			isInitLua = true;
			initLuaProgress = 0;
			// Set before the server is created, so every script the new state loads goes through
			// LoadLuaBytes.
			LuaState.loaderDelegate = LoadLuaBytes;
			luaSvr = new LuaSvr();
			// The tools chunk runs before luaSvr.init, so CreatLuaArray and GetParseJsonByCJson
			// work while bindings are still registering; the returned table is disposed once both
			// functions are taken out.
			LuaTable tools = (LuaTable)luaSvr.luaState.doString(LUA_TOOLS, "LuaManager");
			_newArray = (LuaFunction)tools["NewArray"];
			_parseJson = (LuaFunction)tools["ParseJson"];
			tools.Dispose();
			// Progress and completion arrive through these two delegates; isInitLua stays true
			// until the completion one runs.
			luaSvr.init(delegate(int progress)
			{
				initLuaProgress = progress;
			}, delegate()
			{
				isInitLua = false;
				initLuaProgress = 100;
				Debug.Log("Lua初始化完成");
				if (onDone != null)
				{
					onDone();
				}
			});
		}

		/// <summary>
		/// 关闭Lua虚拟机（重启游戏时从干净的状态开始）
		/// </summary>
		public static void DestoryLua()
		{
			// Lua data held by GameGlobalData is released first, while its state is still alive.
			GameGlobalData.instance.DisposeLuaData();
			mainTable = null;
			mainUpdate = null;
			mainFixUpdate = null;
			addLuaUpdate = null;
			removeLuaUpdate = null;
			addLuaFixedUpdate = null;
			removeLuaFixedUpdate = null;
			_newArray = null;
			_parseJson = null;
			isInitLua = false;
			initLuaProgress = 0;
			if (luaSvr != null)
			{
				luaSvr.luaState.Dispose();
				luaSvr = null;
			}
		}

		//脚本与其它资源一样经AssetManager读取（如LuaScript/GameLuaMain.lua）；LuaState.cacheLuaBytes里为true的只读一次
		private static byte[] LoadLuaBytes(string fn)
		{
			try
			{
				return AssetManager.LoadTextFileByteSync(fn);
			}
			catch (Exception e)
			{
				// A read failure is logged, and the loader gets null instead of an exception.
				Debug.LogError("LuaManager 读取脚本失败：" + fn + "  " + e.Message);
				return null;
			}
		}

		public static LuaTable CreatLuaTable()
		{
			return luaSvr != null ? new LuaTable(luaSvr.luaState) : null;
		}

		//数组表：用SetContent(self, t)把t的内容放进来
		public static LuaTable CreatLuaArray()
		{
			// Null before InitLua has run the tools chunk or after DestoryLua; otherwise a fresh
			// table with the Array metatable.
			return _newArray != null ? _newArray.call() as LuaTable : null;
		}

		//Lua里的JSON解析函数：fun(jsonStr)返回Lua表（数组从1开始，null为nil）
		public static LuaFunction GetParseJsonByCJson()
		{
			return _parseJson;
		}

		//GameLuaGlobalData.lua里的GamePublicManager
		public static LuaTable GetLuaGamePublicManager()
		{
			return GameGlobalData.instance.getLuaData("GamePublicManager") as LuaTable;
		}

		//Lua发送通用指令：Lua表先转成Hashtable
		public static int SimpleInstrSend(short moduleId, short cmd, LuaTable data, object clientData, bool showLoading, int duration)
		{
			return AppFrame.instance.SimpleInstrSend(moduleId, cmd, LuaSamePropertyObjectUtil.CopyLuaTableToObj(data), clientData, showLoading, duration);
		}

		/// <summary>
		/// JSON文本转成Hashtable/ArrayList/string/double/bool/null；不是JSON时返回null
		/// </summary>
		public static object GetJsonData(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			try
			{
				// Trailing commas and comments are accepted beyond strict JSON; any parse error is
				// logged and gives null, like empty input.
				JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
				using (JsonDocument doc = JsonDocument.Parse(json, options))
				{
					// The tree is converted fully inside the using block, because JsonElement
					// values are invalid once the document is disposed.
					return JsonToObject(doc.RootElement);
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("LuaManager.GetJsonData 解析失败：" + e.Message);
				return null;
			}
		}

		private static object JsonToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable ht = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						// A duplicate key keeps its last value, since each one overwrites the
						// Hashtable entry.
						ht[p.Name] = JsonToObject(p.Value);
					}
					return ht;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in e.EnumerateArray())
					{
						list.Add(JsonToObject(item));
					}
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					// Every number becomes double, so 3 reads back as 3.0 and integers beyond 2^53
					// lose precision.
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		/// <summary>
		/// 对象转JSON：Hashtable/字典、Lua表（键为1..n时是数组）、ArrayList/数组/列表、数字、字符串、bool；其它类写公共字段
		/// </summary>
		public static string ObjectToJsonString(object obj)
		{
			// The writer is disposed, which flushes it, before the stream is read; the relaxed
			// encoder leaves non-ASCII text such as Chinese unescaped.
			MemoryStream ms = new MemoryStream();
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				WriteJson(w, obj, 0);
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		private static void WriteJson(Utf8JsonWriter w, object o, int depth)
		{
			// depth grows only with containers, so a self-referencing object throws here after 100
			// levels instead of recursing without end.
			if (depth > 100)
			{
				throw new Exception("ObjectToJsonString 嵌套太深（循环引用？）");
			}
			// Null maps to Empty. The remaining integer codes (SByte through Int64) fall to
			// default and are written as Int64; UInt64 has its own case because values above
			// Int64.MaxValue would overflow Convert.ToInt64.
			switch (Convert.GetTypeCode(o))
			{
				case TypeCode.Empty:
				case TypeCode.DBNull:
					w.WriteNullValue();
					return;
				case TypeCode.Boolean:
					w.WriteBooleanValue((bool)o);
					return;
				case TypeCode.Char:
				case TypeCode.String:
				case TypeCode.DateTime:
					w.WriteStringValue(o.ToString());
					return;
				case TypeCode.Single:
				case TypeCode.Double:
					double d = Convert.ToDouble(o);
					// NaN and infinities have no JSON form, so they are written as null.
					if (double.IsFinite(d))
					{
						//float按float写，避免0.1f写成0.10000000149011612
						if (o is float)
						{
							w.WriteNumberValue((float)o);
						}
						else
						{
							w.WriteNumberValue(d);
						}
					}
					else
					{
						w.WriteNullValue();
					}
					return;
				case TypeCode.Decimal:
					w.WriteNumberValue((decimal)o);
					return;
				case TypeCode.UInt64:
					w.WriteNumberValue(Convert.ToUInt64(o));
					return;
				case TypeCode.Object:
					break;
				default:
					w.WriteNumberValue(Convert.ToInt64(o));
					return;
			}
			if (o is LuaTable)
			{
				WriteJson(w, LuaTableToContainer((LuaTable)o), depth);
			}
			else if (o is LuaFunction)
			{
				// Functions cannot be written, so they become null.
				w.WriteNullValue();
			}
			else if (o is IDictionary)
			{
				// IDictionary is checked before IEnumerable because dictionaries are enumerable
				// too and would otherwise come out as arrays of entries; keys are written with
				// ToString.
				w.WriteStartObject();
				foreach (DictionaryEntry pair in (IDictionary)o)
				{
					w.WritePropertyName(pair.Key.ToString());
					WriteJson(w, pair.Value, depth + 1);
				}
				w.WriteEndObject();
			}
			else if (o is IEnumerable)
			{
				// Strings are enumerable but were handled by their type code above, so only
				// collections get here.
				w.WriteStartArray();
				foreach (object item in (IEnumerable)o)
				{
					WriteJson(w, item, depth + 1);
				}
				w.WriteEndArray();
			}
			else
			{
				// Any other object is written with its public instance fields only; properties are
				// left out.
				w.WriteStartObject();
				foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					w.WritePropertyName(f.Name);
					WriteJson(w, f.GetValue(o), depth + 1);
				}
				w.WriteEndObject();
			}
		}

		//键正好是1..n的Lua表转成数组，其它转成Hashtable（键转字符串）
		private static object LuaTableToContainer(LuaTable t)
		{
			List<LuaTable.TablePair> pairs = new List<LuaTable.TablePair>(t);
			// An empty table gets no array, so it becomes an empty Hashtable, written as {}.
			object[] arr = pairs.Count > 0 ? new object[pairs.Count] : null;
			foreach (LuaTable.TablePair p in pairs)
			{
				// A key that is not a double counts as 0, and any key that is not a whole number
				// in 1..Count turns the table into a Hashtable. Example: keys 1, 2, 3 with Count 3
				// fill arr[0..2]; keys 1 and 3 with Count 2 fail on 3.
				double k = p.key is double ? (double)p.key : 0;
				if (k < 1 || k > pairs.Count || k != Math.Floor(k))
				{
					arr = null;
					break;
				}
				arr[(int)k - 1] = p.value;
			}
			if (arr != null)
			{
				return arr;
			}
			Hashtable ht = new Hashtable();
			foreach (LuaTable.TablePair p in pairs)
			{
				// Keys become strings, so in a mixed table the numeric key 1 is written as the
				// object key "1".
				ht[p.key.ToString()] = p.value;
			}
			return ht;
		}
	}
}
