using System;
using SLua;

// SLua binder of GameFrameWork.CustomGridPosVO: registers its public members by reflection.
public class Lua_GameFrameWork_CustomGridPosVO : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.CustomGridPosVO), "GameFrameWork.CustomGridPosVO");
	}
}
