using System;
using SLua;

// SLua binder of GameFrameWork.XLocalizationManager: registers its public members by reflection.
public class Lua_GameFrameWork_XLocalizationManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.XLocalizationManager), "GameFrameWork.XLocalizationManager");
	}
}
