using System;
using SLua;

// SLua binder of GameFrameWork.AsynProgressVO: registers its public members by reflection.
public class Lua_GameFrameWork_AsynProgressVO : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.AsynProgressVO), "GameFrameWork.AsynProgressVO");
	}
}
