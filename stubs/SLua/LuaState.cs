// Stand-in for SLua's LuaState: one Lua 5.4 VM (KeraLua), the C# object cache, the registered types and the script loader.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using KeraLua;

namespace SLua
{
	public class LuaState : IDisposable
	{
		public delegate byte[] LoaderDelegate(string fn);

		// Scripts whose bytes are kept after the first load (the loader is then not asked again).
		public static Dictionary<string, bool> cacheLuaBytes = new Dictionary<string, bool>();
		// Reads a script by file name ("LuaScript/GameLuaMain.lua", or a require name as "a/b.lua"); null = not found.
		public static LoaderDelegate loaderDelegate;
		public static LuaState main;

		static readonly Dictionary<string, byte[]> bytesCache = new Dictionary<string, byte[]>();
		static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

		// Lua side of the calling convention: wrap() turns a C# function returning (true, ...) or
		// (false, message) into one that returns the results or raises the error from Lua.
		const string Boot = @"
local C = ...
local rawget, type, error, tostring, setmetatable = rawget, type, error, tostring, setmetatable
local M = {}
local function check(ok, ...)
	if ok then return ... end
	error((...), 2)
end
local function wrap(f)
	return function(...) return check(f(...)) end
end
M.wrap = wrap
local function find(t, k)
	repeat
		local v = rawget(t, k)
		if v ~= nil then return v end
		t = rawget(t, '__parent')
	until not t
end
local geti, seti, str, eq, len = wrap(C.geti), wrap(C.seti), wrap(C.str), wrap(C.eq), wrap(C.len)
function M.finish(T, S, I, ctor, name)
	I.__index = function(u, k)
		local v = find(I, k)
		if type(v) == 'table' then
			if v[1] then return v[1](u) end
			error(name .. '.' .. tostring(k) .. ' is write-only', 2)
		end
		if v == nil and type(k) == 'number' then return geti(u, k) end
		return v
	end
	I.__newindex = function(u, k, x)
		local v = find(I, k)
		if type(v) == 'table' and v[2] then return v[2](u, x) end
		if type(k) == 'number' then return seti(u, k, x) end
		error(name .. '.' .. tostring(k) .. ' can not be set', 2)
	end
	I.__gc, I.__name = C.gc, name
	I.__tostring, I.__eq, I.__len = I.__tostring or str, I.__eq or eq, I.__len or len
	S.__index = function(t, k)
		local v = find(S, k)
		if type(v) == 'table' then
			if v[1] then return v[1](t) end
			error(name .. '.' .. tostring(k) .. ' is write-only', 2)
		end
		return v
	end
	S.__newindex = function(t, k, x)
		local v = find(S, k)
		if type(v) == 'table' and v[2] then return v[2](t, x) end
		error(name .. '.' .. tostring(k) .. ' can not be set', 2)
	end
	S.__call, S.__name = ctor, name
	setmetatable(T, S)
end
function M.get(t, k) return t[k] end
function M.set(t, k, v) t[k] = v end
print = function(...)
	local t = table.pack(...)
	for i = 1, t.n do t[i] = tostring(t[i]) end
	C.log(table.concat(t, '\t'))
end
table.insert(package.searchers, 2, function(name)
	local f, err = C.load(name)
	if f then return f, name end
	if err then error(err, 2) end
	return '\n\tno script ' .. name .. ' from the loader'
end)
return M
";

		internal class TypeInfo
		{
			public Type parent;
			public int iref, sref;
		}

		internal Lua L;
		internal int helperRef, cacheRef, wrapRef, finishRef, getRef, setRef, tbRef;
		internal readonly Dictionary<int, object> objs = new Dictionary<int, object>();
		internal readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
		internal readonly Dictionary<Type, TypeInfo> types = new Dictionary<Type, TypeInfo>();
		internal readonly Dictionary<IntPtr, Type> typeTables = new Dictionary<IntPtr, Type>();
		internal readonly Dictionary<string, Type> luaNames = new Dictionary<string, Type>();
		internal readonly Dictionary<(IntPtr, Type), WeakReference<Delegate>> delegates = new Dictionary<(IntPtr, Type), WeakReference<Delegate>>();
		internal readonly ConcurrentQueue<int> freed = new ConcurrentQueue<int>();
		internal string pendingName;
		readonly List<KeraLua.LuaFunction> keep = new List<KeraLua.LuaFunction>();
		int nextId;
		internal bool closed;

		public IntPtr handle { get; private set; }

		public LuaState()
		{
			L = new Lua();
			L.Encoding = Encoding.UTF8;
			handle = L.Handle;
			states[handle] = this;
			main = this;
			L.NewTable();
			L.NewTable();
			L.PushString("v");
			L.SetField(-2, "__mode");
			L.SetMetaTable(-2);
			cacheRef = L.Ref(LuaRegistry.Index);
			L.LoadString(Boot, "slua");
			L.NewTable();
			setRaw("gc", gc);
			setRaw("load", load);
			setRaw("geti", l => LuaObject.index(l, false));
			setRaw("seti", l => LuaObject.index(l, true));
			setRaw("str", l => LuaObject.ok(l, LuaObject.checkSelf(l).ToString()));
			setRaw("eq", l => LuaObject.ok(l, Equals(LuaObject.toObject(K(l), 1), LuaObject.toObject(K(l), 2))));
			setRaw("len", LuaObject.len);
			setRaw("log", l =>
			{
				UnityEngine.Debug.Log(K(l).ToString(1, false));
				return 0;
			});
			if (L.PCall(1, 1, 0) != LuaStatus.OK)
				throw new Exception(L.ToString(-1, false));
			helperRef = L.Ref(LuaRegistry.Index);
			wrapRef = field("wrap");
			finishRef = field("finish");
			getRef = field("get");
			setRef = field("set");
			L.GetGlobal("debug");
			L.GetField(-1, "traceback");
			tbRef = L.Ref(LuaRegistry.Index);
			L.Pop(1);
			LuaObject.reflect(handle, typeof(object), "System.Object");
		}

		void setRaw(string name, KeraLua.LuaFunction f)
		{
			L.PushString(name);
			L.PushCFunction(Keep(l =>
			{
				try
				{
					return f(l);
				}
				catch (Exception e)
				{
					return LuaObject.error(l, e);
				}
			}));
			L.RawSet(-3);
		}

		int field(string name)
		{
			L.RawGetInteger(LuaRegistry.Index, helperRef);
			L.PushString(name);
			L.RawGet(-2);
			int r = L.Ref(LuaRegistry.Index);
			L.Pop(1);
			return r;
		}

		internal KeraLua.LuaFunction Keep(KeraLua.LuaFunction f)
		{
			keep.Add(f);
			return f;
		}

		public static LuaState get(IntPtr l)
		{
			if (main != null && main.handle == l)
				return main;
			LuaState s;
			if (states.TryGetValue(l, out s) || states.TryGetValue(Lua.FromIntPtr(l).MainThread.Handle, out s))
				return s;
			throw new Exception("no LuaState for this lua_State");
		}

		internal static Lua K(IntPtr l)
		{
			if (main != null && main.handle == l)
				return main.L;
			return Lua.FromIntPtr(l);
		}

		internal void drain()
		{
			int r;
			while (!closed && freed.TryDequeue(out r))
				L.Unref(LuaRegistry.Index, r);
		}

		internal void unref(int r)
		{
			if (!closed && r != 0)
				L.Unref(LuaRegistry.Index, r);
		}

		// Object cache: one userdata per C# object (weak-valued table id -> userdata); value types get a fresh one.
		// An object whose exact type has no binder registers that type by reflection first, as SLua's fallback does.
		internal void pushObject(Lua l, object o)
		{
			int id;
			bool byRef = !o.GetType().IsValueType;
			if (!types.ContainsKey(o.GetType()))
				LuaObject.reflect(l.Handle, o.GetType());
			l.RawGetInteger(LuaRegistry.Index, cacheRef);
			if (byRef && ids.TryGetValue(o, out id))
			{
				if (l.RawGetInteger(-1, id) == LuaType.UserData)
				{
					l.Remove(-2);
					return;
				}
				l.Pop(1);
			}
			id = ++nextId;
			objs[id] = o;
			if (byRef)
				ids[o] = id;
			IntPtr p = l.NewUserData(8);
			System.Runtime.InteropServices.Marshal.WriteInt32(p, Magic);
			System.Runtime.InteropServices.Marshal.WriteInt32(p, 4, id);
			l.RawGetInteger(LuaRegistry.Index, types[o.GetType()].iref);
			l.SetMetaTable(-2);
			l.PushCopy(-1);
			l.RawSetInteger(-3, id);
			l.Remove(-2);
		}

		internal const int Magic = 0x51A5C0DE;

		internal static int udId(Lua l, int i)
		{
			if (l.Type(i) != LuaType.UserData || l.RawLen(i) != 8)
				return 0;
			IntPtr p = l.ToUserData(i);
			return System.Runtime.InteropServices.Marshal.ReadInt32(p) == Magic ? System.Runtime.InteropServices.Marshal.ReadInt32(p, 4) : 0;
		}

		int gc(IntPtr l)
		{
			try
			{
				int id = udId(K(l), 1);
				object o;
				if (id != 0 && objs.Remove(id, out o))
				{
					int cur;
					if (!o.GetType().IsValueType && ids.TryGetValue(o, out cur) && cur == id)
						ids.Remove(o);
				}
			}
			catch
			{
			}
			return 0;
		}

		internal void register(Type t, Type parent, int iref, int sref, IntPtr table, string name)
		{
			luaNames[name] = t;
			types[t] = new TypeInfo { parent = parent ?? t.BaseType, iref = iref, sref = sref };
			typeTables[table] = t;
			link(t);
		}

		// Sets __parent of a type's tables to those of its nearest registered ancestor (a missing parent is skipped).
		internal void link(Type t)
		{
			TypeInfo ti = types[t], pi = null;
			for (Type b = ti.parent; b != null && !types.TryGetValue(b, out pi); b = b.BaseType)
			{
			}
			if (pi == null || pi == ti)
				return;
			foreach (var (c, p) in new[] { (ti.iref, pi.iref), (ti.sref, pi.sref) })
			{
				L.RawGetInteger(LuaRegistry.Index, c);
				L.PushString("__parent");
				L.RawGetInteger(LuaRegistry.Index, p);
				L.RawSet(-3);
				L.Pop(1);
			}
		}

		internal void linkAll()
		{
			foreach (var t in new List<Type>(types.Keys))
				link(t);
		}

		internal static byte[] loadBytes(string fn)
		{
			byte[] b;
			bool c;
			bool cache = cacheLuaBytes.TryGetValue(fn, out c) && c;
			if (cache && bytesCache.TryGetValue(fn, out b))
				return b;
			b = loaderDelegate != null ? loaderDelegate(fn) : File.Exists(fn) ? File.ReadAllBytes(fn) : null;
			if (b != null && b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF)
				b = b[3..];
			if (cache && b != null)
				bytesCache[fn] = b;
			return b;
		}

		// package.searchers entry: "a.b" -> "a/b.lua" through the loader; returns the chunk, or nil and an error.
		int load(IntPtr l)
		{
			var k = K(l);
			try
			{
				string name = k.ToString(1, false) ?? "";
				string fn = name.EndsWith(".lua") ? name : name.Replace('.', '/') + ".lua";
				byte[] b = loadBytes(fn);
				if (b == null)
					return 0;
				if (k.LoadBuffer(b, "@" + fn) == LuaStatus.OK)
					return 1;
				k.PushNil();
				k.Insert(-2);
				return 2;
			}
			catch (Exception e)
			{
				k.PushNil();
				k.PushString(e.Message);
				return 2;
			}
		}

		public object doFile(string fn)
		{
			byte[] b = loadBytes(fn);
			if (b == null)
			{
				logError("lua script not found: " + fn);
				return null;
			}
			return doBuffer(b, fn);
		}

		public object doString(string chunk, string name = "chunk")
		{
			return doBuffer(Encoding.UTF8.GetBytes(chunk), name);
		}

		public object doBuffer(byte[] bytes, string name)
		{
			drain();
			int top = L.GetTop();
			L.RawGetInteger(LuaRegistry.Index, tbRef);
			if (L.LoadBuffer(bytes, "@" + name) != LuaStatus.OK)
			{
				logError(L.ToString(-1, false));
				L.SetTop(top);
				return null;
			}
			return pcall(top, 0);
		}

		// Calls the function at the top (arguments above it, the traceback handler at top+1); returns the first
		// result (an object[] for several), or logs the error and returns null.
		internal object pcall(int top, int nargs)
		{
			object r = null;
			if (L.PCall(nargs, -1, top + 1) != LuaStatus.OK)
				logError(L.ToString(-1, false) ?? "lua error");
			else
			{
				int n = L.GetTop() - top - 1;
				if (n == 1)
					r = LuaObject.toObject(L, top + 2);
				else if (n > 1)
				{
					var a = new object[n];
					for (int k = 0; k < n; k++)
						a[k] = LuaObject.toObject(L, top + 2 + k);
					r = a;
				}
			}
			L.SetTop(top);
			return r;
		}

		internal static void logError(string msg)
		{
			UnityEngine.Debug.LogError(msg);
		}

		public void Dispose()
		{
			if (closed)
				return;
			closed = true;
			states.Remove(handle);
			if (main == this)
				main = null;
			L.Close();
			objs.Clear();
			ids.Clear();
			delegates.Clear();
			keep.Clear();
		}
	}
}
