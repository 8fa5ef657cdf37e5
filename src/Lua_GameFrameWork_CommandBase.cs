using System;
using SLua;

// SLua binder of GameFrameWork.CommandBase: registers its public members by reflection.
public class Lua_GameFrameWork_CommandBase : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.CommandBase), "GameFrameWork.CommandBase");
	}
}
