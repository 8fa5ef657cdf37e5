using System;
using SLua;

// SLua binder of GameFrameWork.LocationParmVO: registers its public members by reflection.
public class Lua_GameFrameWork_LocationParmVO : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.LocationParmVO), "GameFrameWork.LocationParmVO");
	}
}
