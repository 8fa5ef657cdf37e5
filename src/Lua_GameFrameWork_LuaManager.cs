using System;
using SLua;

// SLua binder of GameFrameWork.LuaManager: registers its public members by reflection.
public class Lua_GameFrameWork_LuaManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.LuaManager), "GameFrameWork.LuaManager");
	}
}
