using System;
using SLua;

// SLua binder of GameFrameWork.RichLabel: registers its public members by reflection.
public class Lua_GameFrameWork_RichLabel : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.RichLabel), "GameFrameWork.RichLabel");
	}
}
