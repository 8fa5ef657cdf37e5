using System;
using SLua;

// SLua binder of GameFrameWork.HorizonGrid: registers its public members by reflection.
public class Lua_GameFrameWork_HorizonGrid : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.HorizonGrid), "GameFrameWork.HorizonGrid");
	}
}
