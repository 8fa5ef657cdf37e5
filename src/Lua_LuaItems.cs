using System;
using SLua;

// SLua binder of LuaItems: registers its public members by reflection.
public class Lua_LuaItems : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(LuaItems), "LuaItems");
	}
}
