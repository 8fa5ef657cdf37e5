using System;
using SLua;

// SLua binder of GameFrameWork.TweenSettingManager: registers its public members by reflection.
public class Lua_GameFrameWork_TweenSettingManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.TweenSettingManager), "GameFrameWork.TweenSettingManager");
	}
}
