using System;
using SLua;

// SLua binder of WinsManager: registers its public members by reflection.
public class Lua_WinsManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(WinsManager), "WinsManager");
	}
}
