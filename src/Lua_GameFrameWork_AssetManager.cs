using System;
using SLua;

// SLua binder of GameFrameWork.AssetManager: registers its public members by reflection.
public class Lua_GameFrameWork_AssetManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.AssetManager), "GameFrameWork.AssetManager");
	}
}
