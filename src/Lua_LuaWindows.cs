using System;
using SLua;

// SLua binder of LuaWindows: registers its public members by reflection.
public class Lua_LuaWindows : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(LuaWindows), "LuaWindows");
	}
}
