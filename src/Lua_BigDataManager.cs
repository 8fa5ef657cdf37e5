using System;
using SLua;

// SLua binder of BigDataManager: registers its public members by reflection.
public class Lua_BigDataManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(BigDataManager), "BigDataManager");
	}
}
