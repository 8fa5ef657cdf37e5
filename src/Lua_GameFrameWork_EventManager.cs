using System;
using SLua;

// SLua binder of GameFrameWork.EventManager: registers its public members by reflection.
public class Lua_GameFrameWork_EventManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.EventManager), "GameFrameWork.EventManager");
	}
}
