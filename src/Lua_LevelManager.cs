using System;
using SLua;

// SLua binder of LevelManager: registers its public members by reflection.
public class Lua_LevelManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(LevelManager), "LevelManager");
	}
}
