using System;
using SLua;

// SLua binder of GameFrameWork.PersistentFileUtil: registers its public members by reflection.
public class Lua_GameFrameWork_PersistentFileUtil : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.PersistentFileUtil), "GameFrameWork.PersistentFileUtil");
	}
}
