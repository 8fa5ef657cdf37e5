using System;
using SLua;

// SLua binder of ClientProfiler: registers its public members by reflection.
public class Lua_ClientProfiler : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(ClientProfiler), "ClientProfiler");
	}
}
