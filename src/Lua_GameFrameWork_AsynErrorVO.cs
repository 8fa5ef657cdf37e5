using System;
using SLua;

// SLua binder of GameFrameWork.AsynErrorVO: registers its public members by reflection.
public class Lua_GameFrameWork_AsynErrorVO : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.AsynErrorVO), "GameFrameWork.AsynErrorVO");
	}
}
