using System;
using SLua;

// SLua binder of GameFrameWork.XUILocalize: registers its public members by reflection.
public class Lua_GameFrameWork_XUILocalize : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.XUILocalize), "GameFrameWork.XUILocalize");
	}
}
