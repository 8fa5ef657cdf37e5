using System;
using SLua;

// SLua binder of GameFrameWork.LocalData: registers its public members by reflection.
public class Lua_GameFrameWork_LocalData : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.LocalData), "GameFrameWork.LocalData");
	}
}
