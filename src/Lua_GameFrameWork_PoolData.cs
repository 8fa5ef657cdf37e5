using System;
using SLua;

// SLua binder of GameFrameWork.PoolData: registers its public members by reflection.
public class Lua_GameFrameWork_PoolData : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.PoolData), "GameFrameWork.PoolData");
	}
}
