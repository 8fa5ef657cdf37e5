using System;
using SLua;

// SLua binder of LuaScene: registers its public members by reflection.
public class Lua_LuaScene : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(LuaScene), "LuaScene");
	}
}
