using System;
using SLua;

// SLua binder of GameCommandBase: registers its public members by reflection.
public class Lua_GameCommandBase : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameCommandBase), "GameCommandBase");
	}
}
