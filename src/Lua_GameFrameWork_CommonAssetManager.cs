using System;
using SLua;

// SLua binder of GameFrameWork.CommonAssetManager: registers its public members by reflection.
public class Lua_GameFrameWork_CommonAssetManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.CommonAssetManager), "GameFrameWork.CommonAssetManager");
	}
}
