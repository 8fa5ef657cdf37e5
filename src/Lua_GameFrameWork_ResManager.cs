using System;
using SLua;

// SLua binder of GameFrameWork.ResManager: registers its public members by reflection.
public class Lua_GameFrameWork_ResManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.ResManager), "GameFrameWork.ResManager");
	}
}
