using System;
using SLua;

// SLua binder of LuaBuildItems: registers its public members by reflection.
public class Lua_LuaBuildItems : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(LuaBuildItems), "LuaBuildItems");
	}
}
