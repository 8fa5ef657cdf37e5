using System;
using SLua;

// SLua binder of GameFrameWork.GameVersion: registers its public members by reflection.
public class Lua_GameFrameWork_GameVersion : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.GameVersion), "GameFrameWork.GameVersion");
	}
}
