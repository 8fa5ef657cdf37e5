// Stand-in for SLua's LuaInterface namespace (LuaDLL, LuaCSFunction, MonoPInvokeCallback): the few native calls the bindings make, on KeraLua.
using System;
using SLua;

namespace LuaInterface
{
	public delegate int LuaCSFunction(IntPtr l);

	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}

	public class LuaDLL
	{
		public static int lua_gettop(IntPtr l)
		{
			return LuaState.K(l).GetTop();
		}

		public static void lua_pushstring(IntPtr l, string s)
		{
			LuaObject.pushValue(l, s);
		}

		public static void lua_pop(IntPtr l, int n)
		{
			LuaState.K(l).Pop(n);
		}
	}
}
