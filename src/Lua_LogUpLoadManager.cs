using System;
using SLua;

// SLua binder of LogUpLoadManager: registers its public members by reflection.
public class Lua_LogUpLoadManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(LogUpLoadManager), "LogUpLoadManager");
	}
}
