using System;
using SLua;

// SLua binder of SceneBase: registers its public members by reflection.
public class Lua_SceneBase : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(SceneBase), "SceneBase");
	}
}
