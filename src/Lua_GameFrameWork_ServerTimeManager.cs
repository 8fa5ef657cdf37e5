using System;
using SLua;

// SLua binder of GameFrameWork.ServerTimeManager: registers its public members by reflection.
public class Lua_GameFrameWork_ServerTimeManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.ServerTimeManager), "GameFrameWork.ServerTimeManager");
	}
}
