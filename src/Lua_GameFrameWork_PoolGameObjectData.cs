using System;
using SLua;

// SLua binder of GameFrameWork.PoolGameObjectData: registers its public members by reflection.
public class Lua_GameFrameWork_PoolGameObjectData : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.PoolGameObjectData), "GameFrameWork.PoolGameObjectData");
	}
}
