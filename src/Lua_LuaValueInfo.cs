using System;
using SLua;

// SLua binder of LuaValueInfo: registers its public members by reflection.
public class Lua_LuaValueInfo : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(LuaValueInfo), "LuaValueInfo");
	}
}
