using System;
using SLua;

// SLua binder of GameFrameWork.AppFrame: registers its public members by reflection.
public class Lua_GameFrameWork_AppFrame : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.AppFrame), "GameFrameWork.AppFrame");
	}
}
