using System;
using SLua;

// SLua binder of GameFrameWork.LuaSamePropertyObjectUtil: registers its public members by reflection.
public class Lua_GameFrameWork_LuaSamePropertyObjectUtil : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.LuaSamePropertyObjectUtil), "GameFrameWork.LuaSamePropertyObjectUtil");
	}
}
