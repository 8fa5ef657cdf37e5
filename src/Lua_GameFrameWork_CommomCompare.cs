using System;
using SLua;

// SLua binder of GameFrameWork.CommomCompare: registers its public members by reflection.
public class Lua_GameFrameWork_CommomCompare : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.CommomCompare), "GameFrameWork.CommomCompare");
	}
}
