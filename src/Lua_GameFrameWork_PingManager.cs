using System;
using SLua;

// SLua binder of GameFrameWork.PingManager: registers its public members by reflection.
public class Lua_GameFrameWork_PingManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.PingManager), "GameFrameWork.PingManager");
	}
}
