using System;
using SLua;

// SLua binder of GameFrameWork.EventData: registers its public members by reflection.
public class Lua_GameFrameWork_EventData : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.EventData), "GameFrameWork.EventData");
	}
}
