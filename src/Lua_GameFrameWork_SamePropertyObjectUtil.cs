using System;
using SLua;

// SLua binder of GameFrameWork.SamePropertyObjectUtil: registers its public members by reflection.
public class Lua_GameFrameWork_SamePropertyObjectUtil : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.SamePropertyObjectUtil), "GameFrameWork.SamePropertyObjectUtil");
	}
}
