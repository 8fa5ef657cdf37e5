using System;
using SLua;

// SLua binder of GameFrameWork.CustomGridItem: registers its public members by reflection.
public class Lua_GameFrameWork_CustomGridItem : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.CustomGridItem), "GameFrameWork.CustomGridItem");
	}
}
