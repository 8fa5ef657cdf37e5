using System;
using SLua;

// SLua binder of GameFrameWork.LogManager: registers its public members by reflection.
public class Lua_GameFrameWork_LogManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.LogManager), "GameFrameWork.LogManager");
	}
}
