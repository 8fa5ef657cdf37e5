using System;
using SLua;

// SLua binder of GameFrameWork.CSUpdateManager: registers its public members by reflection.
public class Lua_GameFrameWork_CSUpdateManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.CSUpdateManager), "GameFrameWork.CSUpdateManager");
	}
}
