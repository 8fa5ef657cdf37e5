using System;
using SLua;

// SLua binder of GameFrameWork.ResCompleteVO: registers its public members by reflection.
public class Lua_GameFrameWork_ResCompleteVO : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.ResCompleteVO), "GameFrameWork.ResCompleteVO");
	}
}
