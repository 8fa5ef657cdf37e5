using System;
using SLua;

// SLua binder of GameFrameWork.DecompressionStrategy: registers its public members by reflection.
public class Lua_GameFrameWork_DecompressionStrategy : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.DecompressionStrategy), "GameFrameWork.DecompressionStrategy");
	}
}
