using System;
using SLua;

// SLua binder of WwiseManager: registers its public members by reflection.
public class Lua_WwiseManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(WwiseManager), "WwiseManager");
	}
}
